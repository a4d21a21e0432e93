/*
 * Draws a single candlestick from open, high, low and close prices. Its three rows in gridBase are
 * resized so that the upper wick, the body and the lower wick take height in proportion to their
 * price spans. BarColor paints the bar elements. All of the layout is recomputed in
 * OnPropertyChanged whenever any of the four prices changes.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KBar : ContentView
    {
        /// <summary>
        /// BarColor
        /// </summary>
        public static readonly BindableProperty BarColorProperty =
    BindableProperty.Create(
        "BarColor",
        typeof(Color),
        typeof(KBar),
        Color.White,
        BindingMode.OneWay
    );

        /// <summary>
        /// 取得或設定色票顏色
        /// </summary>
        public Color BarColor
        {
            get { return (Color)this.GetValue(BarColorProperty); }
            set { this.SetValue(BarColorProperty, value); }
        }

        /// <summary>
		/// Open
		/// </summary>
		public static readonly BindableProperty OpenProperty =
    BindableProperty.Create(
        "Open",
        typeof(double),
        typeof(KBar),
        0.0,
        BindingMode.OneWay
    );

        /// <summary>
        /// 取得或設定開盤價
        /// </summary>
        public double Open
        {
            get { return (double)this.GetValue(OpenProperty); }
            set { this.SetValue(OpenProperty, value); }
        }

        /// <summary>
		/// High
		/// </summary>
		public static readonly BindableProperty HighProperty =
    BindableProperty.Create(
        "High",
        typeof(double),
        typeof(KBar),
        0.0,
        BindingMode.OneWay
    );

        /// <summary>
        /// 取得或設定最高價
        /// </summary>
        public double High
        {
            get { return (double)this.GetValue(HighProperty); }
            set { this.SetValue(HighProperty, value); }
        }

        /// <summary>
		/// Low
		/// </summary>
		public static readonly BindableProperty LowProperty =
    BindableProperty.Create(
        "Low",
        typeof(double),
        typeof(KBar),
        0.0,
        BindingMode.OneWay
    );

        /// <summary>
        /// 取得或設定最低價
        /// </summary>
        public double Low
        {
            get { return (double)this.GetValue(LowProperty); }
            set { this.SetValue(LowProperty, value); }
        }

        /// <summary>
		/// Close
		/// </summary>
		public static readonly BindableProperty CloseProperty =
    BindableProperty.Create(
        "Close",
        typeof(double),
        typeof(KBar),
        0.0,
        BindingMode.OneWay
    );

        /// <summary>
        /// 取得或設定收盤價
        /// </summary>
        public double Close
        {
            get { return (double)this.GetValue(CloseProperty); }
            set { this.SetValue(CloseProperty, value); }
        }

        public KBar()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "Open" || propertyName == "High" || propertyName == "Low" || propertyName == "Close")
            {
                // A zero price counts as unset, so nothing is resized until all four prices are
                // nonzero; when the prices are set one by one, the layout is recomputed after each
                // later change.
                if(Open != 0 && High != 0 && Low != 0 && Close != 0)
                {
                    try
                    {
                        // Each range is a price difference used as a star weight, so the rows
                        // share the height in proportion: the upper wick, the body, the lower
                        // wick. Example: Open 10, Close 12, High 13, Low 9 gives weights 1, 2 and 1.
                        var headRange = Math.Max(Open, Math.Max(High, Close)) - Math.Max(Open, Close);
                        // The body span is the absolute difference, so rising and falling bars are
                        // sized alike.
                        var centerRange = Open >= Close ? Open - Close : Close - Open;
                        // Including Open and Close in the Min keeps the wick from going negative
                        // when Low lies inside the body: Open 10, Close 12, Low 11 gives a tail
                        // weight of 0.
                        var tailRange = Math.Min(Open, Close) - Math.Min(Open, Math.Min(Low, Close));

                        // A zero span becomes 0.001 star instead of 0, which gives the row a
                        // near-zero share of the height; Open 10, Close 10, High 12, Low 8 gives
                        // weights of 2, 0.001 and 2.
                        gridBase.RowDefinitions[0] = new RowDefinition() { Height = new GridLength(headRange == 0 ? 0.001 : headRange, GridUnitType.Star) };
                        gridBase.RowDefinitions[1] = new RowDefinition() { Height = new GridLength(centerRange == 0 ? 0.001 : centerRange, GridUnitType.Star) };
                        gridBase.RowDefinitions[2] = new RowDefinition() { Height = new GridLength(tailRange == 0 ? 0.001 : tailRange, GridUnitType.Star) };
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            else if (propertyName == "BarColor")
            {
                // Only a change to BarColor repaints, so the default White is never copied to
                // bxBar or bxCenter unless BarColor is set.
                bxBar.BackgroundColor = BarColor;
                bxCenter.Color = BarColor;
                bxCenter.BackgroundColor = BarColor;
            }
        }
    }
}
