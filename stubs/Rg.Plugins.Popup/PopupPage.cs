// Stand-in for Rg.Plugins.Popup (not served here): the popup page, its XAML-set scale animation and
// the position enum, written from the app's code and XAML.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A page shown above the current page through the popup stack (PopupNavigation).</summary>
    public class PopupPage : ContentPage
    {
        /// <summary>Whether a tap on the background closes the popup.</summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public bool HasSystemPadding { get; set; }

        /// <summary>How the popup enters and leaves; kept, not played (nothing is drawn here).</summary>
        public Animations.ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center }
}
