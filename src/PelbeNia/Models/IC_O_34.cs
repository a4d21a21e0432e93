/*
 * Models a single-stock quote request and its reply. The request names a stock, an index and a
 * count. The reply carries the quote as string fields plus rowList, a list of raw comma-separated
 * tick rows. ParseIC_O_34RDataList must be called after the reply is filled to turn rowList into
 * typed entries in dataParseList, which stays empty until then.
 */
using System;
using System.Collections.Generic;
using Utility.Toolbox.Extensions;

namespace PelbeNia.Models
{
    public class IC_O_34 : IC_O_00
    {
        public string stock { get; set; }
        //指數
        public string index { get; set; }
        public string count { get; set; }
    }

    public class IC_O_34R : IC_O_00R
    {
        public string ID { get; set; }

        public string Date { get; set; }

        public string T { get; set; }

        public string SF { get; set; }

        public string PC { get; set; }

        public string O { get; set; }

        public string H { get; set; }

        public string L { get; set; }

        public string PS { get; set; }

        public string PV { get; set; }

        public string U { get; set; }

        public string D { get; set; }

        public string B { get; set; }

        public string B2 { get; set; }

        public string B3 { get; set; }

        public string B4 { get; set; }

        public string B5 { get; set; }

        public string A { get; set; }

        public string A2 { get; set; }

        public string A3 { get; set; }

        public string A4 { get; set; }

        public string A5 { get; set; }

        public string BS { get; set; }

        public string BS2 { get; set; }

        public string BS3 { get; set; }

        public string BS4 { get; set; }

        public string BS5 { get; set; }

        public string AS { get; set; }

        public string AS2 { get; set; }

        public string AS3 { get; set; }

        public string AS4 { get; set; }

        public string AS5 { get; set; }

        public string IS { get; set; }

        public string OS { get; set; }

        public string TV { get; set; }
        //均價
        public string Avg { get; set; }
        //量比 
        public string VR { get; set; }
        //成交價
        public string P { get; set; }
        //成交量
        public string V { get; set; }

        public string TA { get; set; }

        public string TB { get; set; }

        public string IO { get; set; }

        public string TI { get; set; }

        public string SI { get; set; }

        public string TC { get; set; }

        public string OP { get; set; }
        //成交量（總和）
        public string OV { get; set; }

        public string OB { get; set; }

        public string OA { get; set; }

        public string VS { get; set; }

        public string VP { get; set; }

        public string TT1 { get; set; }

        public string TT2 { get; set; }

        public string TT3 { get; set; }

        public string TT4 { get; set; }

        /// <summary>
        /// Each row needs at least seven comma-separated values, in the order ParseIC_O_34RDataList
        /// reads them; extra values are ignored.
        /// </summary>
        public List<string> rowList { get; set; }

        /// <summary>
        /// Appends to dataParseList without clearing it, so a second call duplicates every entry.
        /// Any exception is swallowed. A null rowList leaves the list unchanged, and a row with
        /// fewer than seven values ends the loop there, keeping the entries parsed before it and
        /// dropping the rest. For example "093015,101.5,3,1200,101.5,102,1" becomes one entry with
        /// TickTime "093015" and InOut "1".
        /// </summary>
        public void ParseIC_O_34RDataList()
        {
            try
            {
                
                foreach(var item in rowList)
                {
                    var items = item.Split(',');
                    dataParseList.Add(new IC_O_34RData{
                        TickTime = items[0],
                        TickPrice = items[1],
                        TickVolume = items[2],
                        TotalVolume = items[3],
                        Bid = items[4],
                        Ask = items[5],
                        InOut = items[6],
                    });    
                }
            }
            catch(Exception)
            {}
        }


        /// <summary>
        /// Filled only by ParseIC_O_34RDataList; it starts empty, so callers can enumerate it
        /// before parsing.
        /// </summary>
        public List<IC_O_34RData> dataParseList { get; set; } = new List<IC_O_34RData>();

        /// <summary>
        /// One parsed tick row; each Formated property converts its string again on every read.
        /// </summary>
        public class IC_O_34RData
        {
            /// <summary>
            /// 成交時間
            /// </summary>
            public string TickTime { get; set; }
            /// <summary>
            /// 成交時間
            /// </summary>
            public DateTime TickTimeFormated { get {
                // A six-character time is read as HHmmss on today's date, so "133000" gives today
                // at 13:30:00; null, empty or other lengths return the current time.
                if(!string.IsNullOrEmpty(TickTime) && TickTime.Length == 6)
                    return DateTime.Today.AddHours(
                        TickTime.GetLeft(2).GetInt(0))
                        .AddMinutes(TickTime.Substring(2,2).GetInt(0))
                        .AddSeconds(
                        TickTime.GetRight(2).GetInt(0));
                else 
                    return DateTime.Now;
                } }

            /// <summary>
            /// 成交價格
            /// </summary>
            public string TickPrice{get;set;}
            /// <summary>
            /// 成交價格
            /// </summary>
            public double TickPriceFormated{get{ return TickPrice.GetDouble(); }}
            /// <summary>
            /// 當筆成交量
            /// </summary>
            public string TickVolume{get;set;}
            /// <summary>
            /// 當筆成交量
            /// </summary>
            public double TickVolumeFormated{get{ return TickVolume.GetDouble(); }}
            /// <summary>
            /// 當前累積成交量
            /// </summary>
            public string TotalVolume{get;set;}
            /// <summary>
            /// 當前累積成交量
            /// </summary>
            public double TotalVolumeFormated{get{ return TotalVolume.GetDouble(); }}
            /// <summary>
            /// 成交價格為委買價
            /// </summary>
            public string Bid{get;set;}
            /// <summary>
            /// 成交價格為委買價
            /// </summary>
            public double BidFormated{get{ return Bid.GetDouble(); }}
            /// <summary>
            /// 成交價格為委賣價
            /// </summary>
            public string Ask{get;set;}
            /// <summary>
            /// 成交價格為委賣價
            /// </summary>
            public double AskFormated{get{ return Ask.GetDouble(); }}
            /// <summary>
            /// 累積內外盤
            /// </summary>
            public string InOut{get;set;}
            /// <summary>
            /// 累積內外盤
            /// </summary>
            public double InOutFormated{get{ return InOut.GetDouble(); }}
        }
    }
}
