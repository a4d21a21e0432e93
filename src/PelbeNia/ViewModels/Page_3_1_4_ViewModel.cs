/*
 * Lists all stocks so the user can search them and pick one for the watchlist. On each appearance
 * the full list is copied from DataCentre into Stocks. SendCommand narrows Stocks to the entries
 * whose code or name contains the typed text and also passes the text to HttpDataFridge.
 * SelectedCommand opens Popup_3_1_4_2 with the tapped stock.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_3_1_4_ViewModel : Page_Base_ViewModel
    {
        private ObservableCollection<IC_O_26_Stock> _stocks;
        public ObservableCollection<IC_O_26_Stock> Stocks
        {
            get => _stocks;
            set => SetProperty(ref _stocks, value);
        }

        private string _SearchStock;
        public string SearchStock
        {
            get => _SearchStock;
            set => SetProperty(ref _SearchStock, value);
        }
        public ICommand SelectedCommand { get; private set; }
        public ICommand SendCommand { get; private set; }

        public Page_3_1_4_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;
            this.Title = "自選股";

            this.AppearingCommand = new DelegateCommand(() =>
            {
                // The list is reloaded on every appearance, so an earlier filter is lost even
                // though SearchStock keeps its text.
                this.Stocks = PRISALIN.Support.DataCentre.GetInstance().Stocks.ToObservableCollection();
            });

            // The tapped stock goes to Popup_3_1_4_2, as from the message pages; confirming or
            // cancelling closes every popup.
            this.SelectedCommand = new DelegateCommand<IC_O_26_Stock>(async (stock) =>
            {
                // The popup gets a list holding only the tapped stock.
                var popup = new Popup_3_1_4_2 { SelectList = new List<IC_O_26_Stock> { stock } };
                // One handler serves both events. PopAllPopupAsync clears every popup on the
                // stack, not just this one.
                EventHandler close = async (s, e) => await popup.Navigation.PopAllPopupAsync();
                popup.Confirmed += close;
                popup.Cancled += close;
                await Application.Current.MainPage.Navigation.PushPopupAsync(popup);
            });

            // Keeps the stocks whose code or name holds the typed text; an empty text lists them
            // all again.
            this.SendCommand = new DelegateCommand(() =>
            {
                // A null text is treated as empty; Contains("") is true for any string, so every
                // stock is kept. Contains compares case-sensitively, so "abc" does not match
                // "ABC".
                var keyword = this.SearchStock ?? "";
                this.Stocks = PRISALIN.Support.DataCentre.GetInstance().Stocks.Where(s => s.code.Contains(keyword) || s.name.Contains(keyword)).ToObservableCollection();
                // The keyword is sent even when it is empty.
                this.DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.searchStockID, keyword);
            });
        }
    }
}
