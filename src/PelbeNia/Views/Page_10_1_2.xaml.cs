/*
 * Builds a compiled-XAML page on BasePage, loading its markup when constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_10_1_2 : BasePage
	{
		public Page_10_1_2 ()
		{
			// Exceptions from loading the markup are caught and ignored, so construction still
			// returns.
			try {
				InitializeComponent ();
			} catch (Exception ex) {
			}
		}
	}
}
