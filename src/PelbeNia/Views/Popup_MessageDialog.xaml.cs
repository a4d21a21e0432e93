/*
 * Shows a popup whose title, message and optional image are set through properties that write
 * straight to its XAML controls. Clicking confirm raises Confirmed to subscribers and then closes
 * this popup.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_MessageDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string HeadTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public event EventHandler Confirmed;

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// With no subscribers, Confirmed is null and nothing is raised.
        /// </summary>
        protected void OnConfirmed(EventArgs e)
        {
            if (Confirmed != null)
                Confirmed(this, e);
        }

        public Popup_MessageDialog()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
            }
        }

        private void Confirm_Clicked(System.Object sender, EventArgs e)
        {
            try
            {
                // Subscribers run before the popup is removed from the popup stack.
                OnConfirmed(e);
                this.Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Write-only, so callers cannot read the image back. Assigning a source also makes the
        /// image visible, and nothing here hides it again.
        /// </summary>
        public string Image
        {
            set  
            {
                contentImage.Source = value;
                contentImage.IsVisible = true;
            }
        }

    }
}
