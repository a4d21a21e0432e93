using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public partial class Datum_3_3_1_5
    {
        /// <summary>
        /// The tag's colour; red unless set.
        /// </summary>
        public Color TypeColor { get; set; } = Color.Red;
    }
}
