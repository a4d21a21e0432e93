using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock's margin trading (資券) per period: D, W, M, Q, H or Y.
    /// </summary>
    public class IC_O_09 : IC_O_00
    {
        public string stockId { get; set; } = "";
        public string period { get; set; } = "";
    }

    public class IC_O_09R : IC_O_00R
    {
        public List<IC_O_09R_Datum> dataList { get; set; } = new List<IC_O_09R_Datum>();
    }

    /// <summary>
    /// V1 date; V4 to V8 margin buy, margin sell, cash repayment, margin balance, margin limit;
    /// V9 to V12 short sell, short cover, share repayment, short balance; V13 offset (資券相抵).
    /// </summary>
    public class IC_O_09R_Datum
    {
        public string V1 { get; set; } = "";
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
