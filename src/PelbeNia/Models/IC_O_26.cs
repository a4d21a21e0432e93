using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Every listed stock, for search and name lookup.
    /// </summary>
    public class IC_O_26 : IC_O_00 { }

    public class IC_O_26R : IC_O_00R
    {
        public List<IC_O_26_Stock> dataList { get; set; } = new List<IC_O_26_Stock>();
    }

    /// <summary>
    /// code is the plain stock code ("2330"); FullCode is the code as Request33 asks for it.
    /// </summary>
    public class IC_O_26_Stock
    {
        public string code { get; set; } = "";
        public string name { get; set; } = "";
        public string FullCode { get; set; } = "";
        //是否為ETF
        public bool etf { get; set; }
    }
}
