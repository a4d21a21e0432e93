/*
 * Requests one item by keyid. The reply holds the item's details, with its counts kept as strings,
 * and a list of related stock id and name pairs.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_44 : IC_O_00
    {
        public string keyid { get; set; } = "";
    }

    /// <summary>
    /// None of the reply's properties has a default, so dataList and every string stay null unless
    /// the reply supplies them.
    /// </summary>
    public class IC_O_44R : IC_O_00R
    {
        public string date { get; set; }
        public string svc { get; set; }
        public string keyid { get; set; }
        public string description { get; set; }
        public string title { get; set; }
        public List<IC_O_44R_StockData> dataList { get; set; }
        public string viewcount { get; set; }
        public string bookmarkcount { get; set; }
        public string replycount { get; set; }

    }

    public class IC_O_44R_StockData
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
    }
}
