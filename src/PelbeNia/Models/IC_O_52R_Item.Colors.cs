using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// The colours behind IC_O_52R_Item's tab look: white text on no fill until color sets them.
    /// </summary>
    public partial class IC_O_52R_Item
    {
        private Color _titleColor = Color.White;
        private Color _borderColor = Color.White;
        private Color _backgroundColor = Color.Transparent;
    }
}
