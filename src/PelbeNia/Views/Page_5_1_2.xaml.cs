/*
 * Gives Syncfusion list view record rows a fade-in and declares a XAML page. ItemGeneratorExt
 * builds a ListViewItemExt for each record row and leaves other item types to the base generator;
 * each such row starts at 0.2 opacity and fades to full over 400 ms as it appears. Page_5_1_2
 * builds its XAML components.
 */
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeNia.Models;
using FFImageLoading.Forms;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;
using System.Security.Cryptography.X509Certificates;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Auth;
using CarouselView.FormsPlugin.Abstractions;
using Syncfusion.DataSource;

namespace PelbeNia.Views
{
    /// <summary>
    /// Row container that animates itself when shown.
    /// </summary>
    public class ListViewItemExt : Syncfusion.ListView.XForms.ListViewItem
    {
        Syncfusion.ListView.XForms.SfListView listView;

        public ListViewItemExt(Syncfusion.ListView.XForms.SfListView listView)
        {
            this.listView = listView;
        }

        protected override void OnItemAppearing()
        {
            // The low opacity is set first so the fade has a visible starting point.
            base.Opacity = 0.2;
            // FadeTo is not awaited, so the base handler runs while the animation continues.
            this.FadeTo(1, 400, Easing.SinInOut);
            base.OnItemAppearing();
        }
    }

    public class ItemGeneratorExt : ItemGenerator
    {
        public Syncfusion.ListView.XForms.SfListView listView;

        public ItemGeneratorExt(Syncfusion.ListView.XForms.SfListView listView) : base(listView)
        {
            this.listView = listView;
        }

        protected override Syncfusion.ListView.XForms.ListViewItem OnCreateListViewItem(int itemIndex, Syncfusion.ListView.XForms.ItemType type, object data = null)
        {
            // Only record rows get the fade.
            if (type == Syncfusion.ListView.XForms.ItemType.Record)
            {
                return new ListViewItemExt(listView);
            }
            return base.OnCreateListViewItem(itemIndex, type, data);
        }
    }


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_5_1_2 : BasePage
    {
        public Page_5_1_2 ()
		{
			InitializeComponent ();

			this.Appearing += (sa, ea) => {
			};
		}
	}
}
