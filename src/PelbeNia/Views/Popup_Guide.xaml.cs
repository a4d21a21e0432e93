/*
 * Shows a popup with guide strings in a carousel and one button. When the popup appears, it moves
 * the button to the top if IsButtomTop is set. It binds GuideDetail to the carousel only if the
 * list has items, so both must be set before the popup appears. The button closes every popup, or
 * raises Clicked instead when CustomClose is true.
 */
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Popup_Guide : Rg.Plugins.Popup.Pages.PopupPage
	{
        /// <summary>
        /// Raised only when CustomClose is true, in place of closing the popups.
        /// </summary>
        public event EventHandler Clicked;
        protected void OnClicked(EventArgs e)
        {
            Clicked?.Invoke(this, e);
        }

        private List<string> _GuideDetail = new List<string>();
        public List<string> GuideDetail {
            get
            {
                return _GuideDetail;
            }
            set { _GuideDetail = value; }
        }

        public bool CustomClose { get; set; }
		public bool IsButtomTop { get; set; }

		public Popup_Guide ()
		{
			InitializeComponent ();
            this.Appearing += Popup_Guide_Appearing;
		}

        private void Popup_Guide_Appearing(object sender, EventArgs e)
        {
            try
            {
				if (IsButtomTop)
				{
					btnConfirm.VerticalOptions = LayoutOptions.Start;
				}

				// A null or empty list leaves the carousel's ItemsSource unchanged.
				if (this.GuideDetail != null && this.GuideDetail.Any())
				{
					cariuselView.ItemsSource = this._GuideDetail;
				}
			}
			catch (Exception)
            {
            }
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
				if (!CustomClose)
				{
					// Skips popping when no popup is on the stack.
					if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
						Navigation.PopAllPopupAsync(true);
				}
				else
				{
					OnClicked(e);
				}
			}
			catch (Exception)
            {

            }
        }
    }
}
