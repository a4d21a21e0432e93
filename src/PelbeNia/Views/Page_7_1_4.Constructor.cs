/*
 * Builds a page whose navigation bar back button is hidden, then loads its XAML layout, and offers
 * a template that shows a bound item's "image" value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeNia.Models;
using Newtonsoft.Json;
using PelbeNia.ViewModels;


namespace PelbeNia.Views
{
    public partial class Page_7_1_4 : BasePage
    {
        public Page_7_1_4()
        {
            #pragma warning disable AvoidNetworkAtConstructor // Avoid network call at constructor
            // The back button is turned off for this page before its layout loads.
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            #pragma warning restore AvoidNetworkAtConstructor // Avoid network call at constructor
            
        }

        private static DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image { Aspect = Aspect.AspectFit };
                // The path is matched against each item's binding context as written, so the
                // property must be named "image" in lower case.
                image.SetBinding(Image.SourceProperty, "image");
                return image;
            });
        }
    }
}
