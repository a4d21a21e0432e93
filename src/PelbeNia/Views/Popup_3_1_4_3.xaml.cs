/*
 * Popup page with one text field whose two buttons only raise Confirmed or Cancled for the caller
 * to handle. The caller seeds the field through Input and can afterwards compare the edited Input
 * with OldInput.
 */
using Rg.Plugins.Popup.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Toolbox.Controls;
using Rg.Plugins.Popup.Pages;

namespace PelbeNia.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_3_1_4_3 : PopupPage
	{
        /// <summary>
        /// Set only by the Input setter, so text typed into txtInput never changes it.
        /// </summary>
        string _oldInput;
        public string Input
        {
            get
            {
                // Reads the live field, so it includes whatever the user typed after the last set.
                return txtInput.Text;
            }
            set
            {
                txtInput.Text = value;
                _oldInput = value;
            }
        }

        public string OldInput
        {
            get
            {
                return _oldInput;
            }
        }

        public event EventHandler Confirmed;
        protected void OnConfirmed(EventArgs e)
        {
            // With no subscribers, a click does nothing.
            if (Confirmed != null)
            {
                Confirmed(this, e);
            }
        }

        public event EventHandler Cancled;
        protected void OnCancled(EventArgs e)
        {
            if (Cancled != null)
            {
                Cancled(this, e);
            }
        }
        
        public Popup_3_1_4_3 ()
		{
			InitializeComponent ();
            Appearing += async (object sender, EventArgs evt) => 
            {

            };
        }

        /// <summary>
        /// Passes the button's own EventArgs on to the Confirmed subscribers.
        /// </summary>
        async void Confirm_Click(object sender, EventArgs e)
        {
            OnConfirmed(e);
        }

        async void Cancel_Click(object sender, EventArgs e)
        {
            OnCancled(e);
        }
    }
}
