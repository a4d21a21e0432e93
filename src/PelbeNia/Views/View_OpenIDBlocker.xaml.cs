/*
 * A content view that shows up to three text labels and an optional add button, and raises
 * AddClicked when that button is pressed. Four bindable properties feed OnPropertyChanged, which
 * copies each new value into its label or button and hides a label whose text is null or empty.
 * Its own visibility is read from the shared DataCentre instance's OpenIDexpired flag when it is
 * constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_OpenIDBlocker : ContentView
    {
        /// <summary>
        /// Each text property defaults to an empty string and uses TwoWay binding, so a bound
        /// source also receives values set on the view.
        /// </summary>
        public static readonly BindableProperty TextTopProperty = BindableProperty.Create("TextTop", typeof(string), typeof(View_OpenIDBlocker), "", BindingMode.TwoWay);
        public string TextTop { get { return (string)GetValue(TextTopProperty); } set { SetValue(TextTopProperty, value); } }

        public static readonly BindableProperty TextMidProperty = BindableProperty.Create("TextMid", typeof(string), typeof(View_OpenIDBlocker), "", BindingMode.TwoWay);
        public string TextMid { get { return (string)GetValue(TextMidProperty); } set { SetValue(TextMidProperty, value); } }

        public static readonly BindableProperty TextBottomProperty = BindableProperty.Create("TextBottom", typeof(string), typeof(View_OpenIDBlocker), "", BindingMode.TwoWay);
        public string TextBottom { get { return (string)GetValue(TextBottomProperty); } set { SetValue(TextBottomProperty, value); } }

        /// <summary>
        /// Defaults to false and only drives btnAdd's visibility.
        /// </summary>
        public static readonly BindableProperty AddVisibleProperty = BindableProperty.Create("AddVisible", typeof(bool), typeof(View_OpenIDBlocker), false, BindingMode.TwoWay);
        public bool AddVisible { get { return (bool)GetValue(AddVisibleProperty); } set { SetValue(AddVisibleProperty, value); } }


        public event EventHandler AddClicked;
        /// <summary>
        /// Passes this view as sender; nothing happens when no handler is attached.
        /// </summary>
        protected void OnAddClick(EventArgs e)
        {
            if (this.AddClicked != null)
            {
                this.AddClicked(this, e);
            }
        }
        public View_OpenIDBlocker()
        {
            InitializeComponent();
            // This class reads the flag only here, at construction.
            this.IsVisible = PRISALIN.Support.DataCentre.GetInstance().OpenIDexpired;
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            try
            {
                // Runs for every property change, inherited ones included; names matching none of
                // the four branches go straight to the reflection call. Example: setting TextMid
                // to "" sets lblMid.Text to "" and hides lblMid.
                if (propertyName == TextTopProperty.PropertyName)
                {
                    lblTop.Text = this.TextTop;
                    lblTop.IsVisible = !string.IsNullOrEmpty(this.TextTop);
                }
                else if (propertyName == TextMidProperty.PropertyName)
                {
                    lblMid.Text = this.TextMid;
                    lblMid.IsVisible = !string.IsNullOrEmpty(this.TextMid);
                }
                else if (propertyName == TextBottomProperty.PropertyName)
                {
                    lblBottom.Text = this.TextBottom;
                    lblBottom.IsVisible = !string.IsNullOrEmpty(this.TextBottom);
                }
                else if (propertyName == AddVisibleProperty.PropertyName)
                {
                    btnAdd.IsVisible = this.AddVisible;
                }
                // Reads the changed property back and discards the value; a name with no matching
                // public property makes this throw, which the catch below absorbs after the labels
                // are already updated.
                this.GetType().GetProperty(propertyName).GetValue(this, null);
            }
            catch (Exception expt)
            {

            }
        }
        void Button_Clicked(object sender, System.EventArgs e)
        {
            // An exception thrown by any AddClicked subscriber stops here and does not reach the
            // caller of the click.
            try
            {
                OnAddClick(e);
            }
            catch (Exception expt)
            {

            }
        }
    }
}
