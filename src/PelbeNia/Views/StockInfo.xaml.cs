/*
 * A Xamarin.Forms view that shows one stock's figures (title, index, quote, volume, high, low,
 * start, estimate, update time) plus a loading spinner. Each bindable property's setter goes
 * through SetValue, which reaches the OnPropertyChanged override. That override copies the new
 * value into the matching named control from the XAML and, for most numeric fields, sizes the font
 * from the application resources "fontSizeMicro" or "fontSizeMedium" by text length. Two events
 * let a host react to order and custom-stock actions, raised through the protected On methods.
 */
using System;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockInfo : ContentView
    {
        public event EventHandler OrderClicked;
        /// <summary>
        /// Raises OrderClicked with this view as sender. With no subscribers the null check makes
        /// it a no-op instead of a NullReferenceException.
        /// </summary>
        protected void OnOrderClicked(EventArgs e) { if (OrderClicked != null) OrderClicked(this, e); }
        public event EventHandler CustomStockClicked;
        /// <summary>
        /// Same pattern as OnOrderClicked, for CustomStockClicked.
        /// </summary>
        protected void OnCustomStockClicked(EventArgs e) { if (CustomStockClicked != null) CustomStockClicked(this, e); }
        /// <summary>
        /// Every string property defaults to the empty string and binds two-way. The name passed
        /// here must equal the CLR property name, because OnPropertyChanged matches on
        /// PropertyName. Setting a value equal to the current one raises no change, so assigning ""
        /// before anything else leaves the XAML's own label text in place.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty IndexProperty = BindableProperty.Create("Index", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty QuoteProperty = BindableProperty.Create("Quote", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty VolumeProperty = BindableProperty.Create("Volume", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty HighestProperty = BindableProperty.Create("Highest", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty LowestProperty = BindableProperty.Create("Lowest", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty StartProperty = BindableProperty.Create("Start", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty UpdateTimeProperty = BindableProperty.Create("UpdateTime", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        public static readonly BindableProperty EstimateProperty = BindableProperty.Create("Estimate", typeof(string), typeof(StockInfo), "", BindingMode.TwoWay);
        /// <summary>
        /// The colour properties default to white. As with the strings, the label keeps its XAML
        /// colour until a non-white value is set.
        /// </summary>
        public static readonly BindableProperty IndexColorProperty = BindableProperty.Create("IndexColor", typeof(Color), typeof(StockInfo), Color.White, BindingMode.TwoWay);
        public static readonly BindableProperty QuoteColorProperty = BindableProperty.Create("QuoteColor", typeof(Color), typeof(StockInfo), Color.White, BindingMode.TwoWay);
        /// <summary>
        /// Drives the aiLoading spinner. It starts false, so the spinner follows the XAML until
        /// IsLoading is first set to true.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading", typeof(bool), typeof(StockInfo), false, BindingMode.TwoWay);
        /// <summary>
        /// Each wrapper reads and writes through the bindable store, so bindings and the change
        /// handler see every assignment made in code.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Index
        {
            get { return (string)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        public string Quote
        {
            get { return (string)GetValue(QuoteProperty); }
            set { SetValue(QuoteProperty, value); }
        }

        public string Volume
        {
            get { return (string)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        public string Highest
        {
            get { return (string)GetValue(HighestProperty); }
            set { SetValue(HighestProperty, value); }
        }

        public string Lowest
        {
            get { return (string)GetValue(LowestProperty); }
            set { SetValue(LowestProperty, value); }
        }

        public string Start
        {
            get { return (string)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        public string Estimate
        {
            get { return (string)GetValue(EstimateProperty); }
            set { SetValue(EstimateProperty, value); }
        }

        public string UpdateTime
        {
            get { return (string)GetValue(UpdateTimeProperty); }
            set { SetValue(UpdateTimeProperty, value); }
        }

        public Color IndexColor
        {
            get { return (Color)GetValue(IndexColorProperty); }
            set { SetValue(IndexColorProperty, value); }
        }

        public Color QuoteColor
        {
            get { return (Color)GetValue(QuoteColorProperty); }
            set { SetValue(QuoteColorProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// InitializeComponent builds the XAML tree and assigns the label and spinner fields that
        /// OnPropertyChanged writes to.
        /// </summary>
        public StockInfo()
        {
            try { InitializeComponent(); }
            catch (Exception e) { }
        }

        /// <summary>
        /// The base call runs first so binding and PropertyChanged subscribers are notified. Then
        /// exactly one branch, chosen by name, updates its own control. Property names that match
        /// no branch are ignored.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TitleProperty.PropertyName)
                this.titleLabel.Text = this.Title;
            else if (propertyName == IndexProperty.PropertyName)
            {
                this.indexLabel.Text = this.Index;

                try
                {
                    // Only an Index longer than five characters changes the size, to 1.5 times
                    // fontSizeMedium. For example, "12345.6" has seven characters, so with
                    // fontSizeMedium at 14 the label becomes 21. A later short value does not
                    // shrink it back, unlike the 7-character rule below. Any exception here is
                    // swallowed, leaving the text set but the size unchanged.
                    if (!string.IsNullOrEmpty(this.Index) && this.Index.Length > 5)
                    {
                        // The resource value is turned into text and then into a number, so
                        // "fontSizeMedium" must exist in Application.Current.Resources.
                        this.indexLabel.FontSize = (Application.Current.Resources["fontSizeMedium"].ToString()).GetDouble() * 1.5;
                    }
                }
                catch (Exception e) { }
            }
            else if (propertyName == QuoteProperty.PropertyName)
            {
                this.quoteLabel.Text = this.Quote;
            }
            else if (propertyName == VolumeProperty.PropertyName)
            {
                this.VolumeLabel.Text = this.Volume;

                // Seven characters or fewer (or none) use fontSizeMicro; longer values use 0.8 of
                // it. For example, "1234.50" stays full size and "12345.50" shrinks. The size is
                // recomputed on every change, so it can grow back.
                if ((this.Volume?.Length ?? 0) <= 7)
                    this.VolumeLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble();
                else
                    this.VolumeLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble()*0.8;
            }
            else if (propertyName == HighestProperty.PropertyName)
            {
                this.highestLabel.Text = this.Highest;
                
                // The same 7-character rule as Volume.
                if ((this.Highest?.Length ?? 0) <= 7)
                    this.highestLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble();
                else
                    this.highestLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble() * 0.8;
            }
            else if (propertyName == LowestProperty.PropertyName)
            {
                this.lowestLabel.Text = this.Lowest;
                
                // The same 7-character rule.
                if ((this.Lowest?.Length ?? 0) <= 7)
                    this.lowestLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble();
                else
                    this.lowestLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble() * 0.8;
            }
            else if (propertyName == EstimateProperty.PropertyName)
            {
                // A missing Estimate, or one whose numeric value is zero, shows " - " and returns
                // early. The font size then keeps whatever the previous estimate set.
                if (string.IsNullOrEmpty(this.Estimate) || this.Estimate.GetDouble() == 0)
                {
                    this.estimateLabel.Text = " - ";
                    return;
                }

                // The value is divided by 10000 and shown with two decimals and the 億 suffix. For
                // example, "123456" becomes "12.35億". The formatting follows the current culture.
                this.estimateLabel.Text = (this.Estimate.GetDouble() / 10000).ToString("0.00") + "億";

                // The length test uses the raw Estimate text, not the shown text. "99999" (5
                // characters) keeps full fontSizeMicro, while "123456" (6 characters) drops to
                // 0.65 of it.
                if (this.Estimate.Length <= 5)
                    this.estimateLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble();
                else
                    this.estimateLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble() * 0.65;
            }
            else if (propertyName == StartProperty.PropertyName)
            {
                this.startLabel.Text = this.Start;
                
                // The same 7-character rule.
                if ((this.Start?.Length ?? 0) <= 7)
                    this.startLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble();
                else
                    this.startLabel.FontSize = (Application.Current.Resources["fontSizeMicro"].ToString()).GetDouble() * 0.8;
            }
            else if (propertyName == UpdateTimeProperty.PropertyName)
            {
                // The update time is copied as given, with no formatting or resizing.
                this.timeLabel.Text = this.UpdateTime;
            }
            else if (propertyName == IndexColorProperty.PropertyName)
            {
                // IndexColor and QuoteColor only recolour their labels' text. Callers choose the
                // colour, for example to mark a rise or fall.
                this.indexLabel.TextColor = this.IndexColor;
            }
            else if (propertyName == QuoteColorProperty.PropertyName)
            {
                this.quoteLabel.TextColor = this.QuoteColor;
            }
            else if (propertyName == IsLoadingProperty.PropertyName)
            {
                // The spinner runs exactly while IsLoading is true.
                this.aiLoading.IsRunning = this.IsLoading;
            }
        }
    }
}
