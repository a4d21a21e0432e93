using Xamarin.Forms;

namespace PRISALIN.Support.Styles
{
    /// <summary>
    /// Grid style with zero row and column spacing over white at alpha 10.
    /// </summary>
    public class CustomGridStyle01:Style
    {
        public CustomGridStyle01() : base(typeof(Grid))
        {
            // This FromRgba overload takes components from 0 to 255, so alpha 10 is about 4%
            // opacity.
            Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromRgba(255, 255, 255, 10) });
            Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0 });
            Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0 });
        }
    }
}
