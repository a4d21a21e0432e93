using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock and the affair tagged on it, such as 除息, in the colour color (hex).
    /// </summary>
    public class IC_O_54R_StockData
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string TagText { get; set; } = "";
        public string color { get; set; } = "#B50033";

        public string StockName => $"{id} {name}";

        public Color TagColor => Color.FromHex(color);
    }
}
