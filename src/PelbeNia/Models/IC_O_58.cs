using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// The calendar events related to a message.
    /// </summary>
    public class IC_O_58 : IC_O_00
    {
        public string itemId { get; set; } = "";
        public string id { get; set; } = "";
    }

    public class IC_O_58R : IC_O_00R
    {
        public List<IC_O_58R_Data> dataList { get; set; } = new List<IC_O_58R_Data>();
    }

    /// <summary>
    /// An event of the stock id/name on date ("yyyy/MM/dd"). itemId is the message kind; M02
    /// events can be added to the phone's calendar.
    /// </summary>
    public class IC_O_58R_Data
    {
        public string id { get; set; } = "";
        public string name { get; set; } = "";
        public string itemId { get; set; } = "";
        public string EventName { get; set; } = "";
        public string date { get; set; } = "";
        public string ReadedImage { get; set; } = "icon_eye_red";
        //掛載股票
        public List<IC_O_52R_Data> dataList { get; set; } = new List<IC_O_52R_Data>();

        public string Stock => $"{id} {name}";
    }
}
