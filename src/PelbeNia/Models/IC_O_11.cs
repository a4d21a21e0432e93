using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock's quarterly or yearly report (季報/年報); kind is Q or Y.
    /// </summary>
    public class IC_O_11 : IC_O_00
    {
        public string stockId { get; set; } = "";
        public string kind { get; set; } = "";
    }

    public class IC_O_11R : IC_O_00R
    {
        public List<IC_O_11R_Datum> dataList { get; set; } = new List<IC_O_11R_Datum>();
    }

    /// <summary>
    /// V1 period, V2 last close, V3 to V13 the report's ratios in the order of the grid's columns.
    /// </summary>
    public class IC_O_11R_Datum
    {
        public string V1 { get; set; } = "";
        public string V2 { get; set; } = "";
        public string V3 { get; set; } = "";
        public string V4 { get; set; } = "";
        public string V5 { get; set; } = "";
        public string V6 { get; set; } = "";
        public string V7 { get; set; } = "";
        public string V8 { get; set; } = "";
        public string V9 { get; set; } = "";
        public string V10 { get; set; } = "";
        public string V11 { get; set; } = "";
        public string V12 { get; set; } = "";
        public string V13 { get; set; } = "";
    }
}
