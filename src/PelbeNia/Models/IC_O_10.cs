using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// A stock's revenue (績效) per period: M, Q or Y.
    /// </summary>
    public class IC_O_10 : IC_O_00
    {
        public string stockId { get; set; } = "";
        public string period { get; set; } = "";
    }

    public class IC_O_10R : IC_O_00R
    {
        public List<IC_O_10R_Datum> dataList { get; set; } = new List<IC_O_10R_Datum>();
    }

    /// <summary>
    /// V1 date, V2 revenue, V3 growth on the previous period and V4 on the year before (both in
    /// percent, without the sign), V5 the stock name.
    /// </summary>
    public class IC_O_10R_Datum
    {
        public string V1 { get; set; } = "";
        public string V2 { get; set; } = "";
        public string V3 { get; set; } = "";
        public string V4 { get; set; } = "";
        public string V5 { get; set; } = "";

        public string MonthlyRevenue => V2;

        /// <summary>
        /// For example, V3 "5.21" gives "5.21%". An empty value stays empty.
        /// </summary>
        public string MonthlyGrowthRate => string.IsNullOrEmpty(V3) ? "" : V3 + "%";

        public string AnnualGrowthRate => string.IsNullOrEmpty(V4) ? "" : V4 + "%";
    }
}
