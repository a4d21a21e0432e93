using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A Label whose Lines caps how many lines the text wraps to (-1: no cap).
    /// </summary>
    public class EnhancedLabel : Label
    {
        public static readonly BindableProperty LinesProperty = BindableProperty.Create("Lines", typeof(int), typeof(EnhancedLabel), -1, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedLabel)bindable).MaxLines = (int)newValue);
        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
