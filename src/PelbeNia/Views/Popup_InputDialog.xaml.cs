/*
 * Popup page that shows a title, a message and an editable text field, and raises Confirmed or
 * Cancled when the matching button is clicked. Setting Input also records that value as OldInput,
 * so handlers can compare the user's edit with the starting text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Popup_InputDialog : global::Rg.Plugins.Popup.Pages.PopupPage {
        private string _oldInput;

        public string Title { get { return lblTitle.Text; } set { lblTitle.Text = value; } }
        public string Message { get { return lblMessage.Text; } set { lblMessage.Text = value; } }
        /// <summary>
        /// Only code assignments update _oldInput; typing in the field changes txtInput.Text alone,
        /// so OldInput keeps the value last set here.
        /// </summary>
        public string Input { get { return txtInput.Text; } set { txtInput.Text = value; _oldInput = value; } }
        public string OldInput { get { return _oldInput; } }

        public event EventHandler Confirmed;
        /// <summary>
        /// Raises Confirmed only when a handler is attached, passing on the click's event args.
        /// </summary>
        protected void OnConfirmed(EventArgs e) {
            if (Confirmed != null)
                Confirmed(this, e);
        }

        public event EventHandler Cancled;
        protected void OnCancled(EventArgs e) {
            if (Cancled != null)
                Cancled(this, e);
        }

        public Popup_InputDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing here closes the popup; any closing is left to Confirmed or Cancled handlers.
        /// </summary>
        private void Confirm_Clicked(Object sender, EventArgs e) {
            OnConfirmed(e);
        }

        private void Cancle_Clicked(Object sender, EventArgs e) {
            OnCancled(e);
        }
    }
}
