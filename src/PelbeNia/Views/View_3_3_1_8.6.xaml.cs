using PelbeNia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Toolbox;
using PelbeNia.Servicios;
using Xamarin.Essentials;
using static PelbeNia.GenericValues;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class View_3_3_1_8 : ContentView
	{
            public View_3_3_1_8 ()
		{
			// Builds the grid from XAML; rows bind to whatever BindingContext holds.
			InitializeComponent ();
		}

	}
}
