/*
 * Defines a compiled-XAML content view whose constructor loads its markup and discards any
 * exception raised while loading it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_7 : ContentView
    {
        public View_3_3_1_7()
        {
            // If loading throws, the constructor still returns normally and callers receive no
            // error.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {

            }
        }
    }
}
