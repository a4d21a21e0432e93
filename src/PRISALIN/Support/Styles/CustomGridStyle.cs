using Xamarin.Forms;

namespace PRISALIN.Support.Styles
{
    /// <summary>
    /// Keyed Grid style that removes the default row and column spacing. Unlike customGridStyle01,
    /// it sets no background.
    /// </summary>
    public class CustomGridStyle:Style
    {
        public CustomGridStyle() : base(typeof(Grid))
        {
            Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0 });
            Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0 });
        }
    }
}
