using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// The app's button; the screens use only the members of Button.
    /// </summary>
    public class EnhancedButton : Button
    {
    }
}
