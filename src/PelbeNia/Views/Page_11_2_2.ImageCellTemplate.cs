/*
 * Builds a list cell that shows one centered, aspect-fit square image bound to each row's data
 * item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class Page_11_2_2 : BasePage
    {
        private static ViewCell LoadDataTemplate()
        {
            Image image = new Image
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                HeightRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],

                HorizontalOptions = LayoutOptions.Center
            };
            // The path is resolved against each row's binding context.
            image.SetBinding(Image.SourceProperty, "ImageBase64");

            return new ViewCell
            {
                View = image
            };
        }

    }
}
