using System.Collections.Generic;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// A saved strategy of the member: its conditions and the stocks they pick. With no
    /// memberStrategyId, the stocks that conditions (as in IC_O_23) pick.
    /// </summary>
    public class IC_O_21 : IC_O_00
    {
        public string memberStrategyId { get; set; } = "";
        public Dictionary<string, List<string>> conditions { get; set; }
    }

    public class IC_O_21R : IC_O_00R
    {
        public string name { get; set; } = "";
        //符合檔數
        public string count { get; set; } = "";
        public List<IC_O_21R_Strategy> strategyList { get; set; } = new List<IC_O_21R_Strategy>();
        public List<IC_O_21R_ValueData> IC_O_21R_ValueDatas { get; set; } = new List<IC_O_21R_ValueData>();
    }

    /// <summary>
    /// A category (strategyId 基本, 籌碼, 技術, 市場 or 財務) and its conditions.
    /// </summary>
    public class IC_O_21R_Strategy
    {
        public string strategyId { get; set; } = "";
        public List<IC_O_21R_Filter> dataList { get; set; } = new List<IC_O_21R_Filter>();
    }

    /// <summary>
    /// One condition. filterName marks each parameter as "#_paramN#", and Range holds the choices
    /// of the parameter named "_paramN".
    /// </summary>
    public class IC_O_21R_Filter
    {
        public string filterId { get; set; } = "";
        public string filterName { get; set; } = "";
        //多空
        public string bs { get; set; } = "";
        public List<IC_O_21R_Range> Range { get; set; } = new List<IC_O_21R_Range>();
    }

    public class IC_O_21R_Range
    {
        public string Name { get; set; } = "";
        public string Default { get; set; } = "";
        public string Selection { get; set; } = "";
    }

    /// <summary>
    /// A picked stock, with columns named as shown.
    /// </summary>
    public class IC_O_21R_ValueData
    {
        public string stockId { get; set; } = "";
        public string 股名 { get; set; } = "";
        public string 成交 { get; set; } = "";
        public string 漲跌 { get; set; } = "";
        public string 總量 { get; set; } = "";

        /// <summary>
        /// Red for a rise, green for a fall, white for no change, read from 漲跌.
        /// </summary>
        public Color StateColor
        {
            get
            {
                var diff = 漲跌.GetDouble();
                return diff > 0 ? (Color)Application.Current.Resources["colorStockRed"]
                    : diff < 0 ? (Color)Application.Current.Resources["colorStockGreen"] : Color.White;
            }
        }
    }
}
