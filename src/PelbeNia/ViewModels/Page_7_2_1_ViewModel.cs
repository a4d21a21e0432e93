/*
 * Shows the member's saved stock-picking strategies as a reorderable list, with an edit mode that
 * swaps each row's drag handle for trash and edit controls. On appearing, it either reloads the
 * list from the server through Request22 or rebuilds it from DataCentre's cached
 * OptionStrategyList. Drag drops record the shifted positions in _changedIndex. On disappearing,
 * each recorded or unsorted entry's 1-based position is sent through Request48, the record is
 * cleared and _hasNew is set so the next appearance reloads. Tap, edit and add navigate to other
 * pages with member_strategy_id or is_new, and delete calls Request24 before removing the row
 * locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using Prism.Navigation;
using Prism.Commands;
using Prism.Services;
using Newtonsoft.Json;
using PRISALIN.Support;
using PelbeNia.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Support;
using Rg.Plugins.Popup.Extensions;
using PelbeNia.Views;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_7_2_1_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        /// <summary>
        /// When true, the next appearance fetches from the server instead of the cache; every
        /// disappearance sets it to true, and otherwise only a has_new navigation parameter changes
        /// it.
        /// </summary>
        private bool _hasNew;
        private bool _saveSort;

        private bool _editMode;
        private ObservableCollection<IC_O_22R_Data> _strategyList;

        /// <summary>
        /// InverseEditMode has no setter, so its change is raised here to keep bindings on it in
        /// step with EditMode.
        /// </summary>
        public bool EditMode { get => _editMode; set { SetProperty(ref _editMode, value); OnPropertyChanged(nameof(InverseEditMode)); } }
        public bool InverseEditMode => !EditMode;
        public ObservableCollection<IC_O_22R_Data> StrategyList { get => this._strategyList; set => this.SetProperty(ref this._strategyList, value); }
        
        public ICommand AddStrategyCommand { get; private set; }
        public ICommand ItemTappedCommand { get; private set; }
        public ICommand EditModeCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand DeleteItemCommand { get; private set; }
        public ICommand ItemDraggingCommand { get; private set; }
        public DisplayItems DisplayItemList;
        #region ItemDragging Members
        /// <summary>
        /// Holds 0-based list positions, counted after the drop, whose order changed since the last
        /// disappearance; Contains checks keep duplicates out, and the disappearing handler clears
        /// it after sending.
        /// </summary>
        private List<int> _changedIndex = new List<int>();
        #endregion

        public Page_7_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            this.Title    = "策略選股";

            // Both branches show the loading indicator, and HideLoading after the if/else closes
            // it whichever branch ran.
            this.AppearingCommand = new DelegateCommand(async () =>
            {
                // Refetch when told to or when the cache is empty; otherwise rebuild from the
                // cache ordered by its sort field as a number.
                if (this._hasNew || DataCentre.GetInstance().OptionStrategyList.Count == 0)
                {
                    await ShowLoading();
                    await Request22();
                }
                else
                {
                    await ShowLoading();
                    this.StrategyList = new ObservableCollection<IC_O_22R_Data>(DataCentre.GetInstance().OptionStrategyList.OrderBy(x => x.sort.GetInt()));
                }

                await HideLoading();
                
                // The guide flag is set before the popup is pushed, so the guide is shown at most
                // once; a failed push is swallowed and not tried again.
                try
                {
                    // The popup is pushed onto the NavigationPage's Navigation, so nothing is
                    // shown when the main page is of another type.
                    if (!Settings.Guide_Strategy_7 && Xamarin.Forms.Application.Current.MainPage is NavigationPage navigationPage) 
                    {
                        // Returning here, before the flag is set, leaves the guide pending, so it
                        // is tried again on a later appearance once the device check no longer
                        // matches.
                        if (Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                        {
                            //HTC手機，省電
                            return;
                        }
                        Settings.Guide_Strategy_7 = true;
                        await navigationPage.Navigation.PushPopupAsync(new Popup_Guide() { GuideDetail = { "guide_7_0_0" }});
                    }
                }
                catch (Exception) { }
            });
            this.DisappearingCommand = new DelegateCommand(async () =>
            {
                // When StrategyList is null, the lifted comparison with a null Count is false, so
                // the loop is skipped.
                for (int i = 0; i < this.StrategyList?.Count; i++)
                {
                    // An entry is sent when its sort is empty or a drag moved its position, with
                    // the position as a 1-based string; for example, the row at index 2 is sent as
                    // "3". Sends are awaited one at a time.
                    if (String.IsNullOrEmpty(this.StrategyList[i].sort) || this._changedIndex.Contains(i))
                    {
                        await Request48(this.StrategyList[i].memberStrategyId, (i + 1).ToString());
                    }
                }
                // After the order may have been saved, the next appearance reloads from the server
                // rather than from the cache.
                this._hasNew = true;
                _changedIndex.Clear();
                // Leaving the page always drops edit mode; SetEditMode returns early when the page
                // is already out of edit mode.
                this.SetEditMode(false);
            });
            AddStrategyCommand = new DelegateCommand(async () =>
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("is_new", true);
                await this.NavigationService.NavigateAsync("Page_7_1_4", parameters); 
            });
            ItemTappedCommand = new DelegateCommand<object>(async (object obj) =>
            {
                var item = obj as IC_O_22R_Data;
                if (item != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("member_strategy_id", item.memberStrategyId);
                    await this.NavigationService.NavigateAsync("Page_7_2_3", parameters);
                }
            });

            EditModeCommand = new DelegateCommand(() =>
            {   
                this.SetEditMode(!this.EditMode);
            });

            EditCommand = new DelegateCommand<object>(async obj =>
            {
                var item = obj as IC_O_22R_Data;
                if (item != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("member_strategy_id", item.memberStrategyId);
                    parameters.Add("strategy_name", item.name);
                    await this.NavigationService.NavigateAsync("Page_7_1_2", parameters);
                }
            });

            DeleteItemCommand = new DelegateCommand<object>(async obj =>
            {
                var data= obj as IC_O_22R_Data;
                if (data != null)
                {
                    if (await PageDialogService.DisplayAlertAsync("", $"是否刪除{data.name}策略", "是", "否"))
                    {
                        await ShowLoading();
                        // The row is removed locally only when the server accepts the delete, so a
                        // rejected delete leaves the list unchanged.
                        if (await Request24(data.memberStrategyId))
                        {
                            // The list is rebuilt as a new collection without every entry that has
                            // this memberStrategyId, and the deletion is then reported with the
                            // name and id.
                            List<IC_O_22R_Data> list = this.StrategyList.ToList();
                            list.RemoveAll(x => x.memberStrategyId == data.memberStrategyId);
                            this.StrategyList = new ObservableCollection<IC_O_22R_Data>(list);

                            DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.deleteStrategyStockPicking, data.name + ", " + data.memberStrategyId);
                        }
                        await HideLoading();
                    }
                }
            });

            ItemDraggingCommand = new DelegateCommand<object>((object obj) =>
            {
                ItemDraggingEventArgs draggingEvent = obj as ItemDraggingEventArgs;
                // Only a drop that actually moves a row is handled; other drag phases and drops
                // back onto the same index are ignored.
                if (draggingEvent != null && draggingEvent.Action == DragAction.Drop && draggingEvent.OldIndex != draggingEvent.NewIndex)
                {
                    // RemoveAt and Insert change the bound collection in place, and the copy
                    // assigned next gives StrategyList a new reference, so its setter raises the
                    // change.
                    var data = _strategyList[draggingEvent.OldIndex];

                    _strategyList.RemoveAt(draggingEvent.OldIndex);
                    _strategyList.Insert(draggingEvent.NewIndex, data);
                    this.StrategyList = new ObservableCollection<IC_O_22R_Data>(_strategyList);
                    this._saveSort = true;
                    // Every position the move shifts is recorded once, both ends and those between.
                    // Dragging 0 to 2 records {0, 2, 1}.
                    if (!_changedIndex.Contains(draggingEvent.OldIndex))
                    {
                        _changedIndex.Add(draggingEvent.OldIndex);
                    }
                    if (!_changedIndex.Contains(draggingEvent.NewIndex))
                    {
                        _changedIndex.Add(draggingEvent.NewIndex);
                    }
                    // Covers only the positions strictly between the two ends; for adjacent
                    // positions, such as 3 to 4, it runs zero times.
                    for (int i = Math.Min(draggingEvent.OldIndex, draggingEvent.NewIndex) + 1; i < Math.Max(draggingEvent.OldIndex, draggingEvent.NewIndex); i++)
                    {
                        if (!_changedIndex.Contains(i))
                        {
                            _changedIndex.Add(i);
                        }
                    }
                }
            });
        }

        #region METHOD
        /// <summary>
        /// Returns early when the mode is unchanged, so rows are not touched. Otherwise the trash
        /// and edit controls follow edit and the drag handle takes the opposite value, and EditMode
        /// flips after every row is updated.
        /// </summary>
        public void SetEditMode(bool edit)
        {
            if (edit == this.EditMode)
            {
                return;
            }

            foreach (var item in this.StrategyList)
            {
                item.TrashVisible = item.EditVisible = edit;
                item.DragVisible = !edit;
            }

            this.EditMode = edit;
        }
        #endregion

        #region INavigatingAware Members
        /// <summary>
        /// A has_new parameter overwrites _hasNew with its value, true or false; the unboxing cast
        /// requires that value to be a bool.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("has_new"))
            {
                this._hasNew = (bool)parameters["has_new"];
            }
        }
        #endregion

        #region API
        /// <summary>
        /// Returns whether VerifyResponse accepted the response; when it does not, StrategyList
        /// keeps its previous contents.
        /// </summary>
        private async Task<bool> Request22()
        {
            IC_O_22R response = await ApiCentre.GetInstance().Request22();
            bool isSuccess = await VerifyResponse(response, true);
            if (isSuccess)
            {
                // Replaces the list with the server order, sorted by the sort field as a number.
                this.StrategyList = new ObservableCollection<IC_O_22R_Data>(response.dataList.OrderBy(x => x.sort.GetInt()));
                // Reports the list load through IDataFridgeCentre with an empty payload, and only
                // after a successful response.
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.strategyStockPickingList, "");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Forwards VerifyResponse's verdict on the delete response unchanged.
        /// </summary>
        private async Task<bool> Request24(string memberStrategyId)
        {
            IC_O_24R response = await ApiCentre.GetInstance().Request24(memberStrategyId);
            bool isSuccess = await VerifyResponse(response, true);
            if (isSuccess)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends one strategy's new sort value as text and returns VerifyResponse's verdict, which
        /// the disappearing handler does not check.
        /// </summary>
        private async Task<bool> Request48(string memberStrategyId, string sort)
        {
            IC_O_48R response = await ApiCentre.GetInstance().Request48(memberStrategyId, sort);
            return await VerifyResponse(response, true);
        }
        #endregion
    }
}
