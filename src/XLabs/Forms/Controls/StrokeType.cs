namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Stroke type of a separator line
    /// </summary>
    public enum StrokeType
    {
        /// <summary>
        /// Solid is the zero value, so an unset stroke type is Solid.
        /// </summary>
        Solid,
        Dotted,
        Dashed
    }
}
