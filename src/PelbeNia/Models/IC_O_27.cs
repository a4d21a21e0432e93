using System;
using System.Collections.Generic;
using Prism.Mvvm;

namespace PelbeNia.Models
{
    /// <summary>
    /// News by category, or by keyword when category is empty.
    /// </summary>
    public class IC_O_27 : IC_O_00
    {
        public string keyword { get; set; } = "";
        public string category { get; set; } = "";
    }

    public class IC_O_27R : IC_O_00R
    {
        public List<IC_O_27RData> dataList { get; set; } = new List<IC_O_27RData>();
    }

    /// <summary>
    /// A news item. image is the read marker: "icon_eye_red" until read, then "icon_eye".
    /// </summary>
    public class IC_O_27RData : BindableBase
    {
        private string _image = "icon_eye_red";

        public string keyid { get; set; } = "";
        public string title { get; set; } = "";
        public string date { get; set; } = "";

        /// <summary>
        /// keyid without surrounding spaces, as kept in the read record.
        /// </summary>
        public string keyidTrim => keyid.Trim();

        public string image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        /// <summary>
        /// date as "yyyy/MM/dd HH:mm"; a date that does not parse is shown as it came.
        /// </summary>
        public string dateFromatString => DateTime.TryParse(date, out var d) ? d.ToString("yyyy/MM/dd HH:mm") : date;
    }
}
