/*
 * Creates a Xamarin.Forms content view whose layout is loaded from its XAML markup when
 * constructed.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Prism.Services;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_8 : ContentView
    {
        public View_3_3_1_8()
        {
            try
            {
                // Builds the child controls declared in the XAML.
                InitializeComponent();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
