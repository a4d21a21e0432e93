using Xamarin.Forms;

namespace PelbeNia.Views
{
    /// <summary>
    /// The label for long titles; the screens use only the members of Label.
    /// </summary>
    public class MarqueeLabel : Label
    {
    }
}
