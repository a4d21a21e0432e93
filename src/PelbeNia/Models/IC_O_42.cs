/*
 * A keyword request whose reply lists entries of id, name, content and date. Every field defaults
 * to empty, and the list starts empty.
 */
using System.Collections.Generic;

namespace PelbeNia.Models
{

    public class IC_O_42 : IC_O_00
    {
        public string keyword { get; set; } = "";
    }
    public class IC_O_42R : IC_O_00R
    {
        public List<IC_O_42R_Datum> dataList { get; set; } = new List<IC_O_42R_Datum>();
    }
    public class IC_O_42R_Datum
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string content { get; set; } = "";
        public string date { get; set; } = "";
    }
}
