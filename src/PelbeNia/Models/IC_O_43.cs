/*
 * The request adds nothing to the base. The reply is a list of id and name pairs that starts
 * empty.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{
    public class IC_O_43 : IC_O_00 { }
    public class IC_O_43R : IC_O_00R
    {
        public List<IC_O_43R_Datum> dataList { get; set; } = new List<IC_O_43R_Datum>();
    }

    public class IC_O_43R_Datum
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
    }
}
