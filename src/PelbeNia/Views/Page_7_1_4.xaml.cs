/*
 * Forwards tap events and carousel position changes from the page's XAML controls to commands
 * bound on its buttons, running a command only when it is set and CanExecute(null) returns true.
 */
using Prism.Navigation;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_1_4 : BasePage
    {
        public void OnPreTapped(object sender, EventArgs e)
        {
            // A null or disabled command makes the tap do nothing.
            if (preBtn.Command != null && preBtn.Command.CanExecute(null))
            {
                // Execute the command
                preBtn.Command.Execute(null);
            }
        }

        public void OnNextTapped(object sender, EventArgs e)
        {
            if (nextBtn.Command != null && nextBtn.Command.CanExecute(null))
            {
                // Execute the command
                nextBtn.Command.Execute(null);
            }
        }

        public void OnBannerPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Position triggers the banner command; all other property changes
            // are ignored.
            if (e.PropertyName == "Position")
            {
                var carouselViewPageControl = sender as CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
                if (carouselViewPageControl != null)
                {
                    // CanExecute is asked with null, while Execute receives the carousel's new
                    // Position as its parameter.
                    if (bannerBtn.Command != null && bannerBtn.Command.CanExecute(null))
                    {
                        // Execute the command
                        bannerBtn.Command.Execute(carouselViewPageControl.Position);
                    }
                }
            }
        }
    }
}
