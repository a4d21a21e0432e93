using Prism.Mvvm;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    /// <summary>
    /// A new-share subscription (抽籤, G03) in the list, with its market price and the spread to
    /// the subscription price once a quote arrives.
    /// </summary>
    public class StockLotteryObject : BindableBase
    {
        private FormattedString _price = new FormattedString();
        private FormattedString _spread = new FormattedString();

        public G03Datum G03Data { get; set; } = new G03Datum();

        public FormattedString Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        public FormattedString Spread
        {
            get => _spread;
            set => SetProperty(ref _spread, value);
        }

        /// <summary>
        /// V2 is the title ("code name"), V10 the code and V11 the name.
        /// </summary>
        public class G03Datum
        {
            public string V2 { get; set; } = "";
            public string V10 { get; set; } = "";
            public string V11 { get; set; } = "";
            public string 申購價 { get; set; } = "";
            public string 申購期間 { get; set; } = "";
        }
    }
}
