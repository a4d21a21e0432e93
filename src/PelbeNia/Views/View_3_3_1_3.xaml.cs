/*
 * Xamarin.Forms content view whose layout comes entirely from its compiled XAML markup.
 */
using Syncfusion.SfChart.XForms;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_3 : ContentView
    {
        public View_3_3_1_3()
        {
            // Any exception from loading the XAML is caught and discarded, so construction
            // completes even if the layout fails to load.
            try
            {
                InitializeComponent();
            }
            catch(Exception)
            {
            }
        }
    }
}
