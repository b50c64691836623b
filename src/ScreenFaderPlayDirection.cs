/// <summary>
/// Fade directions: a single fade, or both in either order.
/// </summary>
public enum ScreenFaderPlayDirection
{
    FadeIn,
    FadeOut,
    FadeInOut,
    FadeOutIn
}
