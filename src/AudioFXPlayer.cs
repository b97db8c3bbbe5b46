using UnityEngine;

/// <summary>
/// Plays the sound effects, each clip at its AudioFXOrder's index, while effects are enabled.
/// </summary>
public class AudioFXPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _clips;

    public void PlaySound(AudioFXOrder order)
    {
        if (GameState.GetInstance().SFXEnabled)
        {
            GetComponent<AudioSource>().PlayOneShot(_clips[(int)order]);
        }
    }
}
