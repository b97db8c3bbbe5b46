/// <summary>
/// A ball's colour, in the order of the baskets' colours; GAP is where no basket is.
/// </summary>
public enum BulletType
{
    RED,
    YELLOW,
    GREEN,
    BLUE,
    GAP
}
