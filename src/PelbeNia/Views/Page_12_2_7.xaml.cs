/*
 * Code-behind for a page with two tap handlers. Each takes the tapped element's IC_O_58R_Data item
 * and hands it to the page's view model: one runs the calendar command, the other places a stock
 * order by the item's id. Both handlers swallow any exception.
 */
using System;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_12_2_7 : BasePage
	{
		public Page_12_2_7 ()
		{
			InitializeComponent ();
		}
		#region - 點擊加入行事曆事件 -
		private void Item_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (sender is Label label)
				{
					if (label.BindingContext is IC_O_58R_Data Data)
					{
						// Nothing runs unless the page's binding context is this page's view model
						// and the command's CanExecute accepts the item.
						if(BindingContext is Page_12_2_7_ViewModel _ViewModel)
							if (_ViewModel.CalendarCommand.CanExecute(Data))
								_ViewModel.CalendarCommand.Execute(Data);
					}
				}
			}
			catch(Exception)
			{
			}			
		}
		#endregion
		private async void Order_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (sender is View view)
				{
					if (view.BindingContext is IC_O_58R_Data Data)
					{
						// Any Page_Base_ViewModel or derived type is accepted, and only the item's
						// id is passed.
						if(BindingContext is Page_Base_ViewModel _ViewModel)
							_ViewModel.ProcessStockOrder(Data.id);
					}
				}
			}
			catch(Exception)
			{
			}
			
		}

	}
}
