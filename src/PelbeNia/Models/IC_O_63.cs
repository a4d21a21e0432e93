using System.Collections.Generic;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// The member's fruit-machine history.
    /// </summary>
    public class IC_O_63 : IC_O_00 { }

    public class IC_O_63R : IC_O_00R
    {
        public List<IC_O_63R_Datum> dataList { get; set; } = new List<IC_O_63R_Datum>();
    }

    /// <summary>
    /// One play: the prize won on date, or no prize, with image and name empty.
    /// </summary>
    public class IC_O_63R_Datum
    {
        public string image { get; set; } = "";
        public string name { get; set; } = "";
        public string date { get; set; } = "";

        public FormattedString FormatText => new FormattedString
        {
            Spans =
            {
                new Span { Text = date + "\n", ForegroundColor = Color.Gray },
                new Span { Text = "獲得 ", ForegroundColor = Color.White },
                new Span { Text = name, ForegroundColor = Color.Yellow },
            }
        };
    }
}
