/*
 * A XAML-compiled page derived from BasePage whose constructor only loads its markup.
 */
using PelbeNia.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_7_1_2 : BasePage
	{
		public Page_7_1_2()
		{
			// Builds the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
