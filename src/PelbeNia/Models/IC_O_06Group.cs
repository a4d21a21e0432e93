using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The groups of Request04's rows, in their order; a row with no index is no stock.
        /// </summary>
        public static List<IC_O_06Group> FromSetups(IEnumerable<IC_O_04R_Setup> setups) =>
            setups.Where(s => s.index != "").GroupBy(s => s.group)
                .Select(g => new IC_O_06Group { name = g.Key, stockList = g.Select(s => new IC_O_06Stock { stock = s.stock }).ToList() }).ToList();
    }
}
