/// <summary>
/// How a fired ball reaches the wheel: over a set time, or at a set speed.
/// </summary>
public enum LaunchMode
{
    LERP,
    HITSCAN
}
