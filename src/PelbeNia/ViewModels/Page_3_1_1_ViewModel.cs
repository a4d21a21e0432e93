/*
 * Backs the watch-list page, which shows the same stock rows either as boxes or as a linear list.
 * SetListViewSource fills in quotes for the rows and publishes the collection, and the commands
 * toggle the view, navigate, show a first-visit guide and delete rows through the API. SwitchMode
 * keeps _listMode, ModeImage and LinearVisible in step. SyncDisplayItems rebuilds StockList from
 * grouped display items, stamping each row with its group and edit flag.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using static PelbeNia.Models.IC_O_33R;

namespace PelbeNia.ViewModels
{
    public class Page_3_1_1_ViewModel : Page_Base_ViewModel
    {
        public enum ListMode
        {
            LINEAR,
            BOX
        }

        /// <summary>
        /// Starts in BOX, matching the list-icon ModeImage and the hidden linear view below.
        /// </summary>
        ListMode _listMode = ListMode.BOX;
        string _boxModeImg = "icon_tit_box";
        string _listModeImg = "icon_tit_list";

        string _modeImage = "icon_tit_list";
        public string ModeImage { get { return _modeImage; } set { SetProperty(ref _modeImage, value); } }

        bool _linearVisible = false;
        public bool LinearVisible { get { return _linearVisible; } set { SetProperty(ref _linearVisible, value); } }

        ObservableCollection<IC_O_04R_Setup> _stockList = new ObservableCollection<IC_O_04R_Setup>();
        public ObservableCollection<IC_O_04R_Setup> StockList { get { return _stockList; } set { SetProperty(ref _stockList, value); } }

        ObservableCollection<IC_O_04R_Setup> _StockListBox = new ObservableCollection<IC_O_04R_Setup>();
        public ObservableCollection<IC_O_04R_Setup> StockListBox { get { return _StockListBox; } set { SetProperty(ref _StockListBox, value); } }

        public bool SuspendRefresh { get; set; } = false;

        public ICommand ItemTappedCommand { get; private set; }
        public ICommand ModeCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand EditGroupCommand { get; private set; }
        public ICommand AddCommand { get; private set; }
        public ICommand DeleteItemCommand { get; private set; }

        public Page_3_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "自選股";

            AppearingCommand = new DelegateCommand(async () =>
            {
                try
				{
                    // Shows the guide only until the setting is recorded, and only when the main
                    // page is a NavigationPage.
                    if (Settings.Guide_OptionStock_3 == false && Application.Current.MainPage is NavigationPage page)
                    {
                        // On Android HTC devices with energy saver on, it returns before setting
                        // the flag, so the guide is tried again on the next appearance.
                        if(Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                        {
                            return;
                        }

                        // Recorded before the push, so a failed push still counts as shown; its
                        // exception is swallowed below.
                        Settings.Guide_OptionStock_3 = true;

                        Popup_Guide popup_Guide = new Popup_Guide() { GuideDetail = { "guide_3_0_0", "guide_3_0_1" } };

                        await page.Navigation.PushPopupAsync(popup_Guide);
                    }
                }
                catch (Exception e)
				{
                }
            });

            DisappearingCommand = new DelegateCommand(() =>
            {
            });

            BackCommand = new DelegateCommand(async () =>
            {
                // Both lists are replaced with empty collections before leaving the page.
                StockList = new ObservableCollection<IC_O_04R_Setup>();
                StockListBox = new ObservableCollection<IC_O_04R_Setup>();
                await GoBack();
            });

            ItemTappedCommand = new DelegateCommand<object>(async (obj) =>
            {
                if (obj is IC_O_04R_Setup item)
                {
                    SuspendRefresh = true;

                    NavigationParameters navigationParameters = new NavigationParameters();
                    // The target page gets a title of code and name joined by a space, e.g. "2330
                    // name", and the code alone as stockId.
                    navigationParameters.Add("title", item.stock+" "+item.name);
					navigationParameters.Add("stockId", item.stock);
					await NavigationService.NavigateAsync("Page_3_3_1", navigationParameters);
				}
            });

            ModeCommand = new DelegateCommand(() =>
            {
                // The tap goes to the other mode, and the mode just entered is reported to the
                // data centre.
                if (_listMode == ListMode.BOX)
                {
                    SwitchMode(ListMode.LINEAR);

                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selfStockMainPageListView, "");
                }
                else if (_listMode == ListMode.LINEAR)
                {
                    SwitchMode(ListMode.BOX);

                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selfStockMainPageBlockView, "");
                }
            });

            EditCommand = new DelegateCommand<object>((obj) =>
            {
                NavigationService.NavigateAsync("Page_3_1_2");
            });

            AddCommand = new DelegateCommand(() =>
            {
                NavigationService.NavigateAsync("Page_3_1_4");
            });

            // The row goes once the server has taken the stock out of its group, as on Page_3_1_2.
            DeleteItemCommand = new DelegateCommand<IC_O_04R_Setup>(async obj =>
            {
                // After SetListViewSource, StockList and StockListBox are one collection, so this
                // removal shows in both views. After SyncDisplayItems, StockList is a separate
                // collection.
                if (await VerifyResponse(await ApiCentre.GetInstance().Request05(IC_O_05Action.DEL, obj.group, obj.stock)))
                {
                    StockList.Remove(obj);
                }
            });
        }

        /// <summary>
        /// Fetches quotes for every row in one request, writes them into the rows in place, then
        /// publishes the same collection as both list sources. Returns false on any exception, in
        /// which case the properties keep their old collections, though some rows may already be
        /// updated.
        /// </summary>
        public async Task<bool> SetListViewSource(ObservableCollection<IC_O_04R_Setup> source)
        {
            try
            {

                // Codes are expanded to full codes and de-duplicated, so two rows for one stock
                // send one code, joined with ";".
                IC_O_33R stockPrice = await ApiCentre.GetInstance().Request33(string.Join(";", source.Select(
                    s => s.stock.GetStockFullCodeByCode())
                    .Distinct()));

                foreach (var price in stockPrice.dataList)
                {
                    // All serves as a loop here; the lambda returns true, so every row whose stock
                    // equals the quote ID is updated.
                    source.Where(f => f.stock == price.ID).All(def =>
                    {
                        def.price = price.P;
                        def.quote = price.PriceDiffFormate;
                        // Open, high, low and close are the raw values divided by 100; price
                        // itself keeps the unscaled string.
                        def.Open = price.O.GetDouble() / 100;
                        def.High = price.H.GetDouble() / 100;
                        def.Low = price.L.GetDouble() / 100;
                        def.Close = price.P.GetDouble() / 100; // K棒收盤價
                        // Positive change gives red, negative gives green, zero gives white.
                        def.priceColor = price.PriceDiff > 0 ? GetStaticResourceColor("colorStockRed") : price.PriceDiff < 0 ? GetStaticResourceColor("colorStockGreen") : Color.White;
                        return true;
                    });
                }
                StockListBox = source;
                StockList = source;

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// ModeImage shows the icon of the mode a tap would switch to, so LINEAR displays the box
        /// icon.
        /// </summary>
        void SwitchMode(ListMode mode)
        {
            switch (mode)
            {
                case ListMode.LINEAR:
                    ModeImage = _boxModeImg;
                    LinearVisible = true;
                    break;
                case ListMode.BOX:
                    ModeImage = _listModeImg;
                    LinearVisible = false;
                    break;
            }

            _listMode = mode;
        }

        /// <summary>
        /// Items arrive flattened, with each group header before its rows, e.g. [A, r1, r2, B, r3]
        /// gives r1 and r2 group A and r3 group B. Rows before any header get an empty group.
        /// </summary>
        void SyncDisplayItems(DisplayItems items, bool editMode)
        {
            if (items == null)
            {
                return;
            }
            
            List<IC_O_04R_Setup> datasource = new List<IC_O_04R_Setup>();

            string group = "";

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is IC_O_04R_Setup w)
                {
                    // Rows are changed in place, so their group and edit flag also change in any
                    // other collection holding them.
                    w.group = group;
                    w.editMode = editMode;
                    datasource.Add(w);
                }
                else if (items[i] is GroupResult g)
                {
                    group = g.Key.ToString();
                }
            }

            // Only StockList is replaced; StockListBox keeps its previous collection.
            StockList = new ObservableCollection<IC_O_04R_Setup>(datasource);
        }

        void Save()
        {
        }

        public async Task<List<IC_O_04R_Setup>> Request04()
        {
            // Returns just the setup rows from the API's response.
            return (await ApiCentre.GetInstance().Request04()).IC_O_04R_SetupDatum;
        }
    }
}
