/*
 * Code-behind for a Xamarin.Forms content view whose constructor loads its compiled XAML layout
 * and discards any exception raised while loading.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_2 : ContentView
    {
        public View_3_3_1_2()
        {
            try
            {
                InitializeComponent();
            }
            catch(Exception e)
            {

            }
        }
    }
}
