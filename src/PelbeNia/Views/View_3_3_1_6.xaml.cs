/*
 * Content view whose layout is built from its paired XAML markup.
 */
using System;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_6 : Xamarin.Forms.ContentView
    {
        public View_3_3_1_6()
        {
            try
            {
                // Creates the elements declared in that markup.
                InitializeComponent();
            }
            catch (Exception e)
            {

            }
        }
    }
}
