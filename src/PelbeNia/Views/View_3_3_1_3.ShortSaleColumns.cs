/*
 * Exposes header and cell DataTemplate pairs for three short-sale columns, built by passing a
 * label to CreateHeaderTemplate or a key to CreateCellTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public partial class View_3_3_1_3 : ContentView
	{
		/// <summary>
		/// Expression-bodied, so each read calls the factory again rather than returning a stored
		/// template.
		/// </summary>
		public DataTemplate ShortSellHeaderTemplate => CreateHeaderTemplate("融券賣出");

		public DataTemplate ShortSellCellTemplate => CreateCellTemplate("V9");

		public DataTemplate ShortCoverHeaderTemplate => CreateHeaderTemplate("融券買回");

		public DataTemplate ShortCoverCellTemplate => CreateCellTemplate("V10");

		public DataTemplate ShareReturnHeaderTemplate => CreateHeaderTemplate("現券償還");

		public DataTemplate ShareReturnCellTemplate => CreateCellTemplate("V11");
	}
}
