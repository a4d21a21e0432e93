/*
 * Forwards page events to the view model: finishing entry in the search box runs its search
 * command, and a tap on a grid row runs its select command with that row's bound item. Either
 * handler does nothing unless the page's BindingContext is a Page_5_1_3_ViewModel whose command
 * can execute.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PelbeNia.ViewModels;
using PelbeNia.Models;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_5_1_3 : BasePage
    {
		public Page_5_1_3 ()
		{
			try { InitializeComponent(); } 
			catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }

			this.txtSearch.Completed += TxtSearch_Completed;
		}

		void TxtSearch_Completed(object sender, EventArgs e)
		{
			try
			{
				var vm = this.BindingContext as Page_5_1_3_ViewModel;

				if (vm != null && vm.SearchCommand.CanExecute(null))
				{
					vm.SearchCommand.Execute(null);
				}
			}
			catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.ToString()); }
		}

		void News_Clicked(object sender, EventArgs e)
		{
			var layout = sender as Grid;

			if (layout != null)
			{
				// Rows bound to anything other than IC_O_27RData are ignored.
				var item = layout.BindingContext as IC_O_27RData;

				if (item != null)
				{
					var vm = this.BindingContext as Page_5_1_3_ViewModel;

					if (vm != null && vm.SelectItemCommand.CanExecute(item))
					{
						vm.SelectItemCommand.Execute(item);
					}
				}
			}
		}
	}
}
