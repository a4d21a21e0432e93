/*
 * Models a minute-chart request and its reply. The reply carries header fields and rowList, a list
 * of raw comma-separated minute rows. ParseIC_O_35RDataList turns those rows into IC_O_35RData
 * entries in dataParseList. Each entry holds time, close, open, high, low, total volume and
 * average price as strings, with parsed views of each.
 */
using System;
using System.Collections.Generic;
using Utility.Toolbox.Extensions;

namespace PelbeNia.Models
{
    public class IC_O_35 : IC_O_00
    {
        public string  stock {set; get; }
        public string index{set; get; }
        public string count{set; get; }
    }

    public class IC_O_35R : IC_O_00R
    {
        public string ID { get; set; }

        public string Exch { get; set; }

        public string Date { get; set; }

        public string CurrentIdx { get; set; }

        public string LS { get; set; }

        public string SF { get; set; }

        public List<string> rowList { get; set; }
      
        /// <summary>
        /// Splits each row in that order and skips a row whose close parses to zero or less, so
        /// "0901,0,0,0,0,0,0" adds nothing. Exceptions are swallowed: a short row ends parsing with
        /// earlier rows kept, and the list is never cleared.
        /// </summary>
        public void ParseIC_O_35RDataList()
        {
            try
            {
                
                foreach(var item in rowList)
                {
                    var items = item.Split(',');
                    var data = new IC_O_35RData{
                        MinTickTime = items[0],
                        MinTickClose = items[1],
                        MinTickOpen = items[2],
                        MinTickHigh = items[3],
                        MinTickLow = items[4],
                        MinTickTotalVolume = items[5],
                        MinTickAvgPrice = items[6],
                    };
                    if(data.MinTickCloseFormated > 0)
                        dataParseList.Add(data);    
                }
            }
            catch(Exception)
            {}
        }
        public List<IC_O_35RData> dataParseList { get; set; } = new List<IC_O_35RData>();
    }

    public class IC_O_35RData
    {
        public string MinTickTime { get; set; }
        public DateTime MinTickTimeFormated { get {
            // A four-character time is read as HHmm on today's date, so "0930" gives today at
            // 09:30; other lengths return the current time.
            if(!string.IsNullOrEmpty(MinTickTime) && MinTickTime.Length == 4)
                return DateTime.Today.AddHours(MinTickTime.GetLeft(2).GetDouble()).AddMinutes(MinTickTime.GetRight(2).GetDouble());
            else 
                return DateTime.Now;
            } }
        public string MinTickClose { get; set; }
        public double MinTickCloseFormated { get { return MinTickClose.GetDouble(); } }
        public string MinTickOpen { get; set; }
        public double MinTickOpenFormated { get { return MinTickOpen.GetDouble(); } }
        public string MinTickHigh { get; set; }
        public double MinTickHighFormated { get { return MinTickHigh.GetDouble(); } }
        public string MinTickLow { get; set; }
        public double MinTickLowFormated { get { return MinTickLow.GetDouble(); } }
        public string MinTickTotalVolume { get; set; }
        public double MinTickTotalVolumeFormated { get { return MinTickTotalVolume.GetDouble(); } }
        public string MinTickAvgPrice { get; set; }
        public double MinTickAvgPriceFormated { get { return MinTickAvgPrice.GetDouble(); } }
    }
}
