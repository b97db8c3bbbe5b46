using UnityEngine;

/// <summary>
/// A menu transition; its length is set in the scene.
/// </summary>
public class UILerper : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.5f;

    public float duration
    {
        get
        {
            return _duration;
        }
    }
}
