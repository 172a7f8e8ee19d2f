namespace Blaze.Diagnostics
{
    /// <summary>
    /// Where a pinned element sits on the screen.
    /// </summary>
    public enum PinAlignment
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3
    }
}
