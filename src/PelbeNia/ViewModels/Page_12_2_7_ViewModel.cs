/*
 * Lists calendar entries tied to one message and lets the user add one to the device calendar.
 * OnNavigatingTo reads an IC_O_52R_Msg under "Data", awaits Request58 with its itemId and id, and
 * fills Items from dataList. CalendarCommand turns a tapped IC_O_58R_Data into a
 * CalendarEventModel, and BackCommand empties the list before going back.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_12_2_7_ViewModel : Page_Base_ViewModel , INavigatingAware
    {
        string _ListEmptyMessage = string.Empty;
        public string ListEmptyMessage
        {
            get { return _ListEmptyMessage; }
            set { SetProperty(ref _ListEmptyMessage, value); }
        }

        bool IgnorePropertyChange { get; set; } = false;

        string _CategoryID = string.Empty;
        public string CategoryID
        {
            get { return _CategoryID; }
            set { SetProperty(ref _CategoryID, value); }
        }

        ObservableCollection<IC_O_58R_Data> _items;
        public ObservableCollection<IC_O_58R_Data> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }        
        public ICommand CalendarCommand { get; set; }
        public Page_12_2_7_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "相關行事曆";
            AppearingCommand = new DelegateCommand(() =>
            {
            });
            BackCommand = new DelegateCommand(async () =>
            {
                // Replacing the list with an empty one clears the bound view before GoBack runs.
                Items = new ObservableCollection<IC_O_58R_Data>();
                await GoBack();
            });
            CalendarCommand = new DelegateCommand<object>((obj) =>
            {
                // Parameters that are not IC_O_58R_Data are ignored.
                var _data = obj as IC_O_58R_Data;
                if (_data != null)
                {
                    // The date must match yyyy/MM/dd exactly: a four-digit year and a two-digit
                    // month and day. ParseExact throws on anything else, and no catch surrounds
                    // this call. In the format, / stands for the culture's date separator, which
                    // is a slash for zh-TW.
                    DataCentre.GetInstance().DeviceCalendar.AddAppointment(
                        new CalendarEventModel()
                        {
                            Title = _data.name,
                            Description = _data.EventName,
                            ExpireDate = DateTime.ParseExact(_data.date, "yyyy/MM/dd", new CultureInfo("zh-TW")),
                            WhereWhen = "",
                        });
                }
            });
        }


        /// <summary>
        /// NavigatingAware
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Data"))
            {
                var _msg = parameters["Data"] as IC_O_52R_Msg;
                if (_msg != null)
                {
                    ListEmptyMessage = string.Empty;
                    var _apiResult = await ApiCentre.GetInstance().Request58(_msg.itemId, _msg.id);
                    // When dataList is empty, Items stays unchanged, which is null on a new
                    // instance.
                    if (_apiResult.dataList.Any())
                    {
                        Items = _apiResult.dataList.ToObservableCollection();
                    }
                    // This is set once the request returns, whether or not entries came back.
                    ListEmptyMessage = "此項目沒有任何訊息";
                }
            }
        }
    }
}
