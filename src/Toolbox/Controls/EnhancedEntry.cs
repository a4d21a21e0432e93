using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// An Entry with a Padding, the space kept between its border and its text.
    /// </summary>
    public class EnhancedEntry : Entry
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(EnhancedEntry), default(Thickness));
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}
