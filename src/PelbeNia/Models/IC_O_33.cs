/*
 * Models a quote request and its reply: the request sends a stocks string, and each dataList row
 * holds raw string fields plus read-only properties that turn them into display text. Price fields
 * arrive as whole numbers in hundredths. Each Formate property divides by 100 and uses fewer
 * decimals as the value grows. Several formatters return "-" when both P and TV parse to zero, so
 * a row with no trade and no turnover shows dashes instead of zeros.
 */
using System;
using System.Collections.Generic;
using PRISALIN.Support.Extensions;
using Utility.Toolbox.Extensions;

namespace PelbeNia.Models
{
    public class IC_O_33 : IC_O_00
    {
        public string stocks { get; set; }
    }

    public class IC_O_33R : IC_O_00R
    {
        public List<IC_O_33RData> dataList { get; set; } = new List<IC_O_33RData>();

        public class IC_O_33RData
        {
            public string ID { get; set; }

            /// <summary>
            /// Two fixed IDs get hard-coded index titles; every other ID is passed to
            /// GetStockNameByID.
            /// </summary>
            public string Title
            {
                get
                {
                    if(ID == "TSE"){
                        return "加權指數";
                    }
                    if(ID == "OTC"){
                        return "櫃買指數";
                    }
                    
                    return ID.GetStockNameByID();
                }
            }

            public string Date { get; set; }

            public string T { get; set; }

            /// <summary>
            /// Reads T as six digits HHmmss placed on today's date, the minutes taken from the
            /// third and fourth characters; for example "093015" gives today at 09:30:15. Any other
            /// length returns the current time instead of failing.
            /// </summary>
            public DateTime T_Datetime{
                get{
                    if(T.Length == 6){
                    return DateTime.Today.AddHours(T.GetLeft(2).GetInt(0)).AddMinutes(T.GetLeft(4).GetRight(2).GetInt(0)).AddSeconds(T.GetRight(2).GetInt(0));
                    }
                    else{
                        return DateTime.Now;
                    }
                }
            }

            public string TFormated{
                get{
                    return T_Datetime.ToString("HH:mm:ss");
                }
            }

            public double PC_double{
                get{
                    return PC.GetDouble();
                }
            }

            /// <summary>
            /// The difference stays in the raw hundredths units; PriceDiffFormate divides it by 100
            /// only when it builds the display text.
            /// </summary>
            public double PriceDiff{
                get{
                    return P.GetDouble() - PC.GetDouble();
                }
            }

            /// <summary>
            /// Percentage change against PC with two decimals; for P "10500" and PC "10000" the
            /// difference is 500 and the text is "5.00%".
            /// </summary>
            public string PriceTrendFormated{
                get{
                    return (PriceDiff/PC_double*100).ToString("0.00") + "%";
                }
            }

            /// <summary>
            /// Builds a direction arrow, the difference scaled to price units and the percentage;
            /// with the numbers above it yields "▲ 5 (5.00%)". A zero difference uses "-" as the
            /// mark.
            /// </summary>
            public string PriceDiffFormate
            {
                get
                {
                    if (PValue == 0 && TVValue == 0)
                        return "-";

                    string mark = PriceDiff > 0 ? "▲" : PriceDiff < 0 ? "▼" : "-";
                    return $"{mark} {PriceDiff / 100} ({PriceTrendFormated})";
                }
            }

            public string SF { get; set; }

            public string PC { get; set; }

            /// <summary>
            /// PCValue is scaled to price units, while PC_double above keeps the raw hundredths
            /// that the percentage calculation needs.
            /// </summary>
            public double PCValue { get { return PC.GetDouble() / 100; } }

            /// <summary>
            /// Uses the same magnitude rule as the other formatters: 123456 becomes 1234.56 and
            /// prints "1235", 12340 prints "123.4", and 9876 prints "98.76". It has no dash case,
            /// so this value shows even before any trade.
            /// </summary>
            public string PCFormate
            {
                get
                {
                    var value = PC.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            /// <summary>
            /// Uses the raw PC string, not the scaled value that PCFormate produces.
            /// </summary>
            public string 收盤價
            {
                get { return $"收盤價 {PC}"; }
            }

            public string U { get; set; }
            public string UFormate
            {
                get
                {
                    if (PValue == 0 && TVValue == 0)
                        return "-";

                    var value = U.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string H { get; set; }
            /// <summary>
            /// HFormate and LFormate have no dash case, so they print the scaled value even when P
            /// and TV are both zero.
            /// </summary>
            public string HFormate
            {
                get
                {
                    var value = H.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string D { get; set; }

            public string DFormate
            {
                get
                {
                    if (PValue == 0 && TVValue == 0)
                        return "-";

                    var value = D.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string L { get; set; }

            public string LFormate
            {
                get
                {
                    var value = L.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string P { get; set; }

            /// <summary>
            /// Always uses two decimals, whatever the magnitude, unlike PFormate.
            /// </summary>
            public string PIndex
            {
                get{
                    return (P.GetDouble() / 100).ToString("0.00");
                }
            }

            /// <summary>
            /// PValue and TVValue are the raw parsed numbers that every dash check tests against
            /// zero.
            /// </summary>
            public double PValue{get{return P.GetDouble();}}

            public string PFormate
            {
                get
                {
                    if (PValue == 0 && TVValue == 0)
                        return "-";
            
                    var value = PValue / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string O { get; set; }
            public string OFormate
            {
                get
                {
                    if (PValue == 0 && TVValue == 0)
                        return "-";
                    
                    var value = O.GetDouble() / 100;
                    if (value >= 1000)
                        return value.ToString("0");
                    else if (value >= 100)
                        return value.ToString("0.0");
                    else
                        return value.ToString("0.00");
                }
            }

            public string TV { get; set; }

            public double TVValue { get { return TV.GetDouble(); } }

            /// <summary>
            /// Divides the raw total by 10000 and adds the 億 suffix; TV "2500000" prints "250.00億".
            /// </summary>
            public string TVFormate
            {
                get
                {
                    return (TVValue/10000).ToString("0.00") + "億";
                }
            }

            public string SIMT { get; set; }

            public string SIMP { get; set; }

            //當日上下限預估總成交量
            public string ETV { get; set; }

            /// <summary>
            /// Any value starting with a minus sign is shown as four dashes; other values pass
            /// through unchanged.
            /// </summary>
            public string ETVFormat
            {
                get
                {
                    return ETV.StartsWith("-") ? "----" : ETV;
                }
            }


        }
    }
}
