/*
 * Code-behind for a Xamarin.Forms page derived from BasePage, with its XAML compiled at build
 * time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_1_1 : BasePage
    {
        public Page_7_1_1()
        {
            // Any exception raised while loading the XAML is discarded, leaving the page possibly
            // partly built.
            try { InitializeComponent(); }
            catch (Exception) { }
        }
    }
}
