/*
 * The request adds nothing to the login base. The reply lists entries whose string fields all
 * default to empty.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_40 : IC_O_00_LOGIN { }

    public class IC_O_40R : IC_O_00R
    {
        /// <summary>
        /// Declared as a public field rather than a property, unlike the lists in the other
        /// replies.
        /// </summary>
        public List<IC_O_40R_Datum> dataList = new List<IC_O_40R_Datum>();
    }

    public class IC_O_40R_Datum
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string date { get; set; } = "";
        public string style { get; set; } = "";
        public string content { get; set; } = "";
        public string link { get; set; } = "";
        public string img { get; set; } = "";
    }
}
