/*
 * Shows a group name in an editable entry, then on confirm passes the original and edited names to
 * a caller-assigned delegate and closes the popup, while cancel only closes it.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_3_2_3 : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Keeps the name given to the constructor, so the confirm callback can report it next to
        /// the edited text.
        /// </summary>
        string _oldGroupName = "";

        public Popup_3_2_3(string group)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {

            }
            _oldGroupName = group;
            entry.Text = group;
        }
        public delegate void ConfirmDelegate(string oldName, string newName);
        /// <summary>
        /// The opener sets this before confirming; if it is null, confirm only closes the popup.
        /// </summary>
        public ConfirmDelegate OnConfirmDelegate;
        private async void OnConfirmClick(object sender, EventArgs e)
        {
            try
            {
                if (OnConfirmDelegate != null)
                {
                    // Runs before the popup is popped, and passes the entry text as it is, which
                    // may be empty or equal to the old name.
                    OnConfirmDelegate(_oldGroupName, entry.Text);
                }
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Closes the popup without calling the delegate.
        /// </summary>
        private async void OnCancelClick(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex)
            {

            }
        }
    }

}
