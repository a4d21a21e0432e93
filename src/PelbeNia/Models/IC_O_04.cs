using System.Collections.Generic;
using PelbeNia.ViewModels;
using Utility.Toolbox.Extensions;

namespace PelbeNia.Models
{
    /// <summary>
    /// The member's watch list.
    /// </summary>
    public class IC_O_04 : IC_O_00 { }

    public class IC_O_04R : IC_O_00R
    {
        public List<IC_O_04R_Setup> IC_O_04R_SetupDatum { get; set; } = new List<IC_O_04R_Setup>();
    }

    /// <summary>
    /// One watch-list row. stock, name, index and group come from the server; price, quote,
    /// priceColor and the K bar (Open, High, Low, Close) are filled in later from a quote. A row
    /// with an empty index is a group header.
    /// </summary>
    public class IC_O_04R_Setup : OptionStockObject
    {
        private string _stock = "";
        private string _name = "";
        private double _open;
        private double _high;
        private double _low;
        private double _close;

        /// <summary>
        /// Clears the sample values OptionStockObject starts with; a row shows no quote until one
        /// arrives.
        /// </summary>
        public IC_O_04R_Setup()
        {
            stockName = "";
            price = "";
            quote = "";
            priceColor = Xamarin.Forms.Color.White;
            group = "";
        }

        public string stock
        {
            get => _stock;
            set { SetProperty(ref _stock, value); stockName = $"{_stock} {_name}"; }
        }

        public string name
        {
            get => _name;
            set { SetProperty(ref _name, value); stockName = $"{_stock} {_name}"; }
        }

        public string index { get; set; }

        public double Open { get => _open; set => SetProperty(ref _open, value); }
        public double High { get => _high; set => SetProperty(ref _high, value); }
        public double Low { get => _low; set => SetProperty(ref _low, value); }
        public double Close { get => _close; set => SetProperty(ref _close, value); }

        /// <summary>
        /// price arrives scaled by 100, as IC_O_33RData.P, and shows with the same decimals as
        /// PFormate: "123456" gives "1235", "5678" gives "56.78". No price shows "-".
        /// </summary>
        public string priceFormate
        {
            get
            {
                if (string.IsNullOrEmpty(price))
                    return "-";
                var value = price.GetDouble() / 100;
                return value.ToString(value >= 1000 ? "0" : value >= 100 ? "0.0" : "0.00");
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(price))
                base.OnPropertyChanged(nameof(priceFormate));
        }
    }
}
