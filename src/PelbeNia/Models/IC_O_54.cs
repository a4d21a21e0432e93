using System.Collections.Generic;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// The stocks of a stock-affairs message (股務, G02).
    /// </summary>
    public class IC_O_54 : IC_O_00
    {
        public string itemId { get; set; } = "";
        public string id { get; set; } = "";
    }

    public class IC_O_54R : IC_O_00R
    {
        public List<IC_O_54R_StockData> dataList { get; set; } = new List<IC_O_54R_StockData>();
    }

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
