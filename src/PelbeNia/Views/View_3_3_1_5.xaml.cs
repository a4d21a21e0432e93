/*
 * A Xamarin.Forms content view whose constructor loads its XAML layout and discards any exception
 * that loading throws.
 */
using System;
using Xamarin.Forms;

namespace PelbeNia.Views{
    public partial class View_3_3_1_5 : ContentView {
            public View_3_3_1_5() {
                try {
                    InitializeComponent();
                } catch (Exception) {
                }
            }
        }
    
}
