/*
 * Builds this content view from its compiled XAML and ignores any exception thrown while loading
 * it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_10_1_2_2 : ContentView
	{
		public View_10_1_2_2 ()
		{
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
