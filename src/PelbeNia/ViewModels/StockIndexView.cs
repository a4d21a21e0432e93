using System;
using System.Collections.Generic;
using System.Linq;
using PelbeNia.Models;
using Prism.Mvvm;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// A tab of Page_2_1_1: the index ID for the requests, its quote row kept in Tag, and its
    /// quote tiles.
    /// </summary>
    public class StockIndexTab : TabObject
    {
        List<StockIndexView> _quoteList = new List<StockIndexView>();

        public string ID { get; set; }

        public List<StockIndexView> QuoteList
        {
            get { return _quoteList; }
            set { SetProperty(ref _quoteList, value); }
        }
    }

    /// <summary>
    /// One quote tile of Page_2_1_1: the index's change over a period (title 當日, 一個月 ...) and
    /// the chart points of that period.
    /// </summary>
    public class StockIndexView : BindableBase
    {
        /// <summary>
        /// One day of the chart. PriceRef is the close before the period, and the band between
        /// PriceDOWN and PriceUP runs from it to Price.
        /// </summary>
        public class ChartPoint
        {
            public DateTime Time { get; set; }
            public double Price { get; set; }
            public double PriceRef { get; set; }
            public double PriceUP => Math.Max(Price, PriceRef);
            public double PriceDOWN => Math.Min(Price, PriceRef);
            public double Volume { get; set; }
        }

        string _chartEstimate = "";

        public string title { get; set; }
        public string quote { get; set; }
        public List<ChartPoint> ChartList { get; set; }
        public string EstimateV { get; set; }

        public string ChartEstimate
        {
            get { return _chartEstimate; }
            set { SetProperty(ref _chartEstimate, value); }
        }

        /// <summary>
        /// The last bars after the first one, which only gives the reference close; the quote is
        /// the change from that close to the last one.
        /// </summary>
        public StockIndexView(string title, IEnumerable<IC_O_36R.IC_O_36RData> bars, string estimate)
        {
            var list = bars.ToList();
            var priceRef = list[0].C.GetDouble();
            this.title = title;
            ChartList = list.Skip(1).Select(b => new ChartPoint { Time = b.Date, Price = b.C.GetDouble(), PriceRef = priceRef, Volume = b.V.GetDouble() }).ToList();
            quote = ((ChartList.Last().Price - priceRef) / priceRef * 100).ToString("+0.00;-0.00;0.00") + "%";
            EstimateV = estimate;
        }

        public string GetChartFloatTextByIdx(int idx)
        {
            var point = ChartList[idx];
            return $"{point.Time:yyyy/MM/dd}\n指數 {point.Price:0.00}\n漲跌 {point.Price - point.PriceRef:+0.00;-0.00;0.00}\n成交量 {point.Volume:#,0}";
        }
    }
}
