using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.ViewModels;
using PRISALIN.Support;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    /// <summary>
    /// 加入自選: lists the stocks of SelectList and lets the member choose one of the watch-list
    /// groups to add them to.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_3_1_4_2 : PopupPage
    {
        /// <summary>
        /// Callers fill this in the object initializer, after the constructor, so it is shown when
        /// the popup appears.
        /// </summary>
        public List<IC_O_26_Stock> SelectList { get; set; } = new List<IC_O_26_Stock>();

        public event EventHandler Confirmed;
        protected void OnConfirmed(EventArgs e)
        {
            if (Confirmed != null)
            {
                Confirmed(this, e);
            }
        }

        public event EventHandler Cancled;
        protected void OnCancled(EventArgs e)
        {
            if (Cancled != null)
            {
                Cancled(this, e);
            }
        }

        public Popup_3_1_4_2()
        {
            InitializeComponent();
            Appearing += async (object sender, EventArgs evt) =>
            {
                stkStocks.ItemsSource = SelectList;
                // Request04 refreshes the member's groups in DataCentre; the first is chosen to
                // begin with.
                await ApiCentre.GetInstance().Request04();
                pickerGroup.ItemsSource = DataCentre.GetInstance().UserCustomStock.groupList.Select(g => g.name).ToList();
                if (pickerGroup.Items.Count > 0)
                {
                    pickerGroup.SelectedIndex = 0;
                }
            };
        }

        /// <summary>
        /// Adds the stocks that the chosen group lacks to it, on the server (Request05) and in
        /// DataCentre. With no group chosen a toast asks for one and the popup stays open; so it
        /// does when the server refuses a stock, whose reply shows through the view model of the
        /// page beneath. Neither click handler closes the popup: subscribers to Confirmed or
        /// Cancled dismiss it.
        /// </summary>
        async void Confirm_Click(object sender, EventArgs e)
        {
            var group = DataCentre.GetInstance().UserCustomStock.groupList.FirstOrDefault(g => g.name == (string)pickerGroup.SelectedItem);
            if (group == null)
            {
                DataCentre.GetInstance().ToastMessage("請選擇群組");
                return;
            }

            foreach (var stock in SelectList.Where(s => !group.stockList.Any(a => a.stock == s.code)))
            {
                var response = await ApiCentre.GetInstance().Request05(IC_O_05Action.ADD, group.name, stock.code);
                if (!await ((Page_Base_ViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).VerifyResponse(response))
                {
                    return;
                }
                group.stockList.Add(new IC_O_06Group.IC_O_06Stock { stock = stock.code });
            }
            DependencyService.Get<IDataFridgeCentre>()?.HttpDataFridge(DataFridgeEnum.createSelfStockList, string.Empty);
            OnConfirmed(e);
        }

        async void Cancel_Click(object sender, EventArgs e)
        {
            OnCancled(e);
        }
    }
}
