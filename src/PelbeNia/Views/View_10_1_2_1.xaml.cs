/*
 * Xamarin.Forms content view that builds its layout from paired XAML, compiled at build time
 * because of the XamlCompilation attribute.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_10_1_2_1 : ContentView
    {
        public View_10_1_2_1 ()
		{
            try
            {
                // Creates the elements declared in the XAML; named elements stay unset until this
                // runs.
                InitializeComponent();


            }

            catch (Exception ex)
            {

            }
        }
	}
}
