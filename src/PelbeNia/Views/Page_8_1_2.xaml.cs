/*
 * Code-behind for a XAML page derived from BasePage; its constructor builds the page's controls
 * from the markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeNia.ViewModels;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_8_1_2 : BasePage
    {
        public Page_8_1_2()
        {
            try
            {
                // Builds the controls declared in this page's XAML, which the XamlCompilation
                // attribute compiles ahead of time.
                InitializeComponent();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
