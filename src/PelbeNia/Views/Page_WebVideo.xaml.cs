/*
 * Shows web content in a popup page, and callers assign the web view's source through SetUrl. On
 * appearing it sends "Landscape" through MessagingCenter and on disappearing "Portrait", leaving
 * rotation to subscribers. Navigation events drive the loading button's command, and the back
 * handler closes the popup.
 */
using System;
using PRISALIN.Support;
using Rg.Plugins.Popup.Extensions;
using Toolbox.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class Page_WebVideo : Rg.Plugins.Popup.Pages.PopupPage
    {
        public Page_WebVideo()
        {
            DataCentre.SetupSizeResources();
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "Landscape");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "Portrait");
        }

        public void SetUrl(WebViewSource url)
        {
            this.webView.Source = url;
        }

        async void BackClicked(object sender, EventArgs e)
        {
            try
            {
                // A failed pop is swallowed, so the popup just stays open.
                await Navigation.PopPopupAsync();
            }
            catch (Exception)
            {
            }
        }

        void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Passes true when a load starts and false when it ends, only if a command is bound
            // and can execute.
            if (this.loadingBtn.Command != null && this.loadingBtn.Command.CanExecute(null))
            {
                this.loadingBtn.Command.Execute(true);
            }
        }

        void WebOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (this.loadingBtn.Command != null && this.loadingBtn.Command.CanExecute(null))
            {
                this.loadingBtn.Command.Execute(false);
            }
        }
    }
}
