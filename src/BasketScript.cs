using UnityEngine;

/// <summary>
/// One basket of the wheel; hidden once exploded, until the wheel is reset.
/// </summary>
public class BasketScript : MonoBehaviour
{
    public bool isHidden { get; set; }
}
