using System.Collections.Generic;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// The fruit machine's prizes and how many of each the member holds.
    /// </summary>
    public class IC_O_62 : IC_O_00 { }

    public class IC_O_62R : IC_O_00R
    {
        public List<IC_O_62R_Datum> dataList { get; set; } = new List<IC_O_62R_Datum>();
    }

    /// <summary>
    /// A prize: three RewardIcon symbols in a line win it. RewardCount is how many the member
    /// holds.
    /// </summary>
    public class IC_O_62R_Datum
    {
        public string image { get; set; } = "";
        public string name { get; set; } = "";
        public string RewardIcon { get; set; } = "";
        public string RewardCount { get; set; } = "0";

        /// <summary>
        /// The main colour while the member holds any, dark gray otherwise.
        /// </summary>
        public Color CountColor => (Color)Application.Current.Resources[RewardCount.GetInt(0) > 0 ? "colorMain" : "colorDarkGray"];

        public FormattedString FormatText => new FormattedString
        {
            Spans =
            {
                new Span { Text = "連線三個即可獲得\n", ForegroundColor = Color.White },
                new Span { Text = name, ForegroundColor = Color.Yellow },
            }
        };
    }
}
