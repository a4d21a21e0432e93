/*
 * The request adds nothing to the login base. The reply lists entries of id, name and link that
 * have no defaults, so absent values stay null.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_39 : IC_O_00_LOGIN { }

    public class IC_O_39R : IC_O_00R
    {
        public List<IC_O_39RData> dataList { get; set; } = new List<IC_O_39RData>();

        public class IC_O_39RData
        {
            public string id { get; set; }
            public string name { get; set; }
            public string link { get; set; }
        }
    }
}
