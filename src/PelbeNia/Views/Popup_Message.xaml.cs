/*
 * Shows a text message in a modal popup and reports whether the user confirmed or cancelled it.
 * The constructor stores the text, OnAppearing copies it into the label, and each button handler
 * raises its event before closing the popup.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_Message : PopupPage
    {
        #region 事件
        /// <summary>
        /// Raised with null event args, so handlers should not rely on the args.
        /// </summary>
        public event EventHandler Confirmed;
        protected void OnConfirmed(EventArgs e)
        {
            if (Confirmed != null)
                Confirmed(this, e);
        }

        public event EventHandler Cancled;
        protected void OnCancled(EventArgs e)
        {
            if (Cancled != null)
                Cancled(this, e);
        }
        #endregion

        private string _description = "";

        public Popup_Message(string description)
        {
            try
            {
                InitializeComponent();
                // Tapping outside does not close the popup, so it closes only through the two
                // button handlers.
                this.CloseWhenBackgroundIsClicked = false;
            }
            catch (Exception ex)
            {
            }
            _description = description;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The stored text is applied each time the popup appears.
            descriptionLabel.Text = _description;
        }

        async void OnConfirmClick(object sender, EventArgs e)
        {
            try
            {
                // Subscribers run before the pop is awaited, while the popup is still on the
                // stack.
                OnConfirmed(null);
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {
            }
        }

        async void OnCancelClick(object sender, EventArgs e)
        {
            try
            {
                // Raised before closing, in the same order as the confirm path.
                OnCancled(null);
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
