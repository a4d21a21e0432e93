namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Orientation of a separator line
    /// </summary>
    public enum SeparatorOrientation
    {
        /// <summary>
        /// Vertical is the zero value and therefore the default orientation.
        /// </summary>
        Vertical,
        Horizontal
    }
}
