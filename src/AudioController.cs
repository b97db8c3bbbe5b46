using UnityEngine;

/// <summary>
/// Mutes or unmutes the music on this object from GameState's music setting.
/// </summary>
public class AudioController : MonoBehaviour
{
    private void Start()
    {
        onAudioSettingsUpdated();
    }

    public void onAudioSettingsUpdated()
    {
        GetComponent<AudioSource>().mute = !GameState.GetInstance().musicEnabled;
    }
}
