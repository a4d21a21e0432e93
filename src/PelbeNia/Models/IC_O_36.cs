/*
 * Models a request carrying stock, exchange, cycle and count, and a reply whose rows hold string
 * fields. Setup must run after the reply is filled to set each row's Date from its D text; until
 * then Date holds its default value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PelbeNia.Models
{
    public class IC_O_36 : IC_O_00
    {
        public string  stock {set; get; }
        public string  exchange{set; get; }
        public string  cycle{set; get; }
        public string  count{set; get; }
    }

    public class IC_O_36R : IC_O_00R
    {
        public List<IC_O_36RData> dataList{get; set; }

        /// <summary>
        /// Parses D as exactly eight digits in yyyyMMdd order. There is no catch, so a null
        /// dataList or one malformed D throws out of Setup and leaves the later rows with the
        /// default Date.
        /// </summary>
        public override void Setup()
        {
            foreach(var item in dataList)
            {
                item.Date = DateTime.ParseExact(item.D, "yyyyMMdd", new CultureInfo( "zh-TW" ));
            }
        }

        public class IC_O_36RData
        {
            public string D { get; set; }

            public string O { get; set; }

            public string H { get; set; }

            public string L { get; set; }

            public string C { get; set; }

            public string V { get; set; }

            public DateTime Date { get; set; }
        }
    }
}
