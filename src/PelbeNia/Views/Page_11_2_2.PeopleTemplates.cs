/*
 * Sets item templates that show each list item as one centered image in the page's list views.
 * Each method gives a list a DataTemplate whose factory builds an Image sized from the shared
 * "spaceSizeSmallX2" resource. It binds that Image's source to the item's ImageBase64 property,
 * which PeopleData provides. Items without that property get no image source.
 */
using PelbeNia.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Toolbox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class Page_11_2_2 : BasePage
    {
        #region DataTemplate
        /// <summary>
        /// Item shape the templates bind to; the bindings here read only ImageBase64.
        /// </summary>
        public class PeopleData
        {
            /// <summary>
            /// Holds a ready ImageSource rather than a string, and its name must keep matching the
            /// "ImageBase64" binding path.
            /// </summary>
            public ImageSource ImageBase64 { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public string Command { get; set; }
            public int Pkid { get; set; }
        }

        public void Showpeople()
        {
            // The factory runs for each cell the list creates, so the resource lookups repeat per
            // cell, and a missing key or a non-double value throws there.
            listView.ItemTemplate = new DataTemplate(() =>
            {
                // Width and height come from the same resource, giving a square box that AspectFit
                // fills without cropping.
                Image image = new Image
                {
                    WidthRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    HeightRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                };
                image.SetBinding(Image.SourceProperty, "ImageBase64");
                return new ViewCell { View = image };
            });
        }

        public void ShowpeopleInListViewPage()
        {
            // Builds the same cell as Showpeople, but for ListViewPage instead of listView.
            ListViewPage.ItemTemplate = new DataTemplate(() =>
            {
                Image image = new Image
                {
                    WidthRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    HeightRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                };
                image.SetBinding(Image.SourceProperty, "ImageBase64");
                return new ViewCell { View = image };
            });
        }

        public void ShowpeopleInListViewPageAgain()
        {
            // Targets the same ListViewPage as ShowpeopleInListViewPage, so whichever of the two
            // runs last decides the template.
            ListViewPage.ItemTemplate = new DataTemplate(() =>
            {
                Image image = new Image
                {
                    WidthRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    HeightRequest = (double)Application.Current.Resources["spaceSizeSmallX2"],
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                };
                image.SetBinding(Image.SourceProperty, "ImageBase64");
                return new ViewCell { View = image };
            });
        }
        #endregion DataTemplate
    }


}
