using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A named group of the member's watch list and the stocks in it.
    /// </summary>
    public class IC_O_06Group
    {
        public string name { get; set; } = "";
        public List<IC_O_06Stock> stockList { get; set; } = new List<IC_O_06Stock>();

        public class IC_O_06Stock
        {
            public string stock { get; set; } = "";
        }
    }
}
