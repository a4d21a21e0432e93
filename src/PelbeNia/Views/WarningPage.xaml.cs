/*
 * Shows a slogan label whose text, color and font size come from three bindable properties. Each
 * property stores its value through the bindable-property system, and the property-changed
 * override copies each new value onto the label declared in the markup.
 */
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public partial class WarningPage : ContentView
    {
		/// <summary>
		/// Defaults to an empty string, so the slogan starts blank until a value is set or bound.
		/// </summary>
		public static readonly BindableProperty SloganProperty =
            BindableProperty.Create(nameof(Slogan), typeof(string), typeof(WarningPage), "");

		public static readonly BindableProperty SloganColorProperty =
            BindableProperty.Create(nameof(SloganColor), typeof(Color), typeof(WarningPage), Color.Black);

		public static readonly BindableProperty SloganFontSizeProperty =
            BindableProperty.Create(nameof(SloganFontSize), typeof(double), typeof(WarningPage), 10.0);

		public string Slogan
		{
			get { return (string)GetValue(SloganProperty); }
			set { SetValue(SloganProperty, value); }
		}

		public Color SloganColor
		{
			get { return (Color)GetValue(SloganColorProperty); }
			set { SetValue(SloganColorProperty, value); }
		}

		public double SloganFontSize
		{
			get { return (double)GetValue(SloganFontSizeProperty); }
			set { SetValue(SloganFontSizeProperty, value); }
		}

        public WarningPage()
        {
			try
			{
				InitializeComponent();
			}
			catch (System.Exception)
			{

			}
        }

        /// <summary>
        /// Runs the base handler first, then matches the changed name against each property's name;
        /// for example, setting SloganColor raises "SloganColor" and the label's TextColor takes
        /// the new color, while other names leave the label untouched.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
			base.OnPropertyChanged(propertyName);

			if (propertyName == SloganProperty.PropertyName)
				sloganLabel.Text = Slogan;
			else if (propertyName == SloganColorProperty.PropertyName)
				sloganLabel.TextColor = SloganColor;
			else if (propertyName == SloganFontSizeProperty.PropertyName)
				sloganLabel.FontSize = SloganFontSize;
		}

	}
}
