/// <summary>
/// The ways to play: the turret in classic, the turning wheel in the others.
/// </summary>
public enum GameMode
{
    CLASSIC,
    WHEEL,
    CLOCKWISE,
    COUNTERCLOCKWISE,
    EXPLODE
}
