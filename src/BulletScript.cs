using UnityEngine;

/// <summary>
/// A ball of one colour, drawn with that colour's material.
/// </summary>
public class BulletScript : MonoBehaviour
{
    [SerializeField]
    private Material[] _materials;

    private BulletType _type;

    public void AssignBulletType(BulletType type)
    {
        _type = type;
        GetComponent<Renderer>().sharedMaterial = _materials[(int)type];
    }
}
