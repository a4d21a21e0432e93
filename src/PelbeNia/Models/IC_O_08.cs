using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock's daily institutional trading (法人買賣).
    /// </summary>
    public class IC_O_08 : IC_O_00
    {
        public string stockId { get; set; } = "";
    }

    public class IC_O_08R : IC_O_00R
    {
        public List<IC_O_08_Datum> dataList { get; set; } = new List<IC_O_08_Datum>();
    }

    /// <summary>
    /// V1 is the date; V2 to V12 are share counts bought and sold, in pairs: foreign investors,
    /// investment trusts, dealers, dealers on their own account, dealers hedging. V8 is not shown.
    /// </summary>
    public class IC_O_08_Datum
    {
        public string V1 { get; set; } = "";
        public string V2 { get; set; } = "";
        public string V3 { get; set; } = "";
        public string V4 { get; set; } = "";
        public string V5 { get; set; } = "";
        public string V6 { get; set; } = "";
        public string V7 { get; set; } = "";
        public string V9 { get; set; } = "";
        public string V10 { get; set; } = "";
        public string V11 { get; set; } = "";
        public string V12 { get; set; } = "";
    }
}
