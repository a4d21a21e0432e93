/*
 * Requests one message by itemId and id. The reply returns the message's title, content, date and
 * attached stock entries, with result and message defaulting to empty.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_53 : IC_O_00
    {
        public string itemId { get; set; }
        public string id { get; set; }

    }

    public class IC_O_53R : IC_O_00R
    {
        public override string result { get; set; } = "";
        public override string message { get; set; } = "";
        public string id { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string date { get; set; }
        public List<IC_O_53R_Data> dataList { get; set; } = new List<IC_O_53R_Data>();
    }

    /// <summary>
    /// A stock the message is about, with its tag (G02) or its subscription price and period (G03).
    /// </summary>
    public class IC_O_53R_Data
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string TagText { get; set; } = "";
        /// <summary>
        /// Defaults to a fixed hex colour. The subscription price and period default to empty
        /// strings, so they are not null unless set to null.
        /// </summary>
        public string color { get; set; } = "#B50033";
        public string 申購價 { get; set; } = "";
        public string 申購期間 { get; set; } = "";
    }
}
