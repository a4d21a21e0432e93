namespace Toolbox.Controls
{
    /// <summary>
    /// Defines an IME Type of <see cref="Entry"/>.
    /// </summary>
    public enum ReturnKeyTypes
    {
        /// <summary>
        /// Default is the zero value, so an unset field of this type holds Default.
        /// </summary>
        Default,
        Go,
        Google,
        Join,
        Next,
        Route,
        Search,
        Send,
        Yahoo,
        Done,
        EmergencyCall,
        Continue
    }
}
