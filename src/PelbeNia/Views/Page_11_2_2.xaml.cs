/*
 * Code-behind for a compiled XAML page built on BasePage, whose constructor loads its markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_2_2 : BasePage
    {
        public Page_11_2_2()
        {
            // Exceptions while loading the markup are swallowed, so construction still completes.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
