/*
 * Code-behind for a page that passes mobile and email taps to its view model, but only when the
 * binding context is that view model type. Buttons carry a string as their binding context, and
 * each tap adds it to a buffer. A set tap sequence shows a text element filled with the
 * push-notification token.
 */
using System;
using Toolbox.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_1_4 : BasePage
    {
        /// <summary>
        /// Holds the tapped strings in order and is cleared only after a match.
        /// </summary>
        private string TokenEasteregg { get; set; } = string.Empty;
        public Page_11_1_4()
        {
            try
            {
                // Any exception while loading the XAML is swallowed, so the constructor itself
                // never throws.
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        void OnMobileTapped(object sender, EventArgs e)
        {
            if (this.BindingContext is PelbeNia.ViewModels.Page_11_1_4_ViewModel viewModel)
            {
                viewModel.OnMobileTapped(sender, e);
            }
        }

        void OnEmailTapped(object sender, EventArgs e)
        {
            if (this.BindingContext is PelbeNia.ViewModels.Page_11_1_4_ViewModel viewModel)
            {
                viewModel.OnEmailTapped(sender, e);
            }
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // A button whose binding context isn't a string is ignored.
            if (sender is Button button && button.BindingContext is string sBindingContext)
            {
                // For example, taps 3,1,2,2,1,2 build "312212", which ends with "12212" and
                // triggers the reveal.
                TokenEasteregg += sBindingContext;
                // The last five taps must match, so a wrong tap before them does no harm; the
                // buffer is cleared after a match.
                if (sBindingContext == "2" && TokenEasteregg.EndsWith("12212"))
                {
                    txtToken.IsVisible = true;
                    // The token comes from whichever platform implementation DependencyService
                    // resolves.
                    txtToken.Text = DependencyService.Get<IPushNotificationService>().GetPushNotificationToken();
                    TokenEasteregg = string.Empty;
                }
            }
        }
    }
}
