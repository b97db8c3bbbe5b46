/// <summary>
/// The sound effects, each the index of its clip in AudioFXPlayer.
/// </summary>
public enum AudioFXOrder
{
    HITWRONGCOLOR
}
