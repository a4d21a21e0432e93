/*
 * Lets the user reorder the watchlist groups and saves the order on the server when the page goes
 * away. OnNavigatedTo takes the "groups" list sent by the watchlist page, binds a copy as
 * GroupList and keeps a JSON snapshot of it. On disappearing, the current list is serialized and
 * compared with that snapshot, and Request06 is sent only if they differ.
 */
using PelbeNia.Models;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_3_1_3_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// This is the JSON text of the groups as received. It is the baseline that
        /// DisappearingCommand compares against.
        /// </summary>
        public string OriginalJson { get; set; } = string.Empty;
        private ObservableCollection<IC_O_06Group> _groupList = new ObservableCollection<IC_O_06Group>();
        public ObservableCollection<IC_O_06Group> GroupList
        {
            get => _groupList;
            set => SetProperty(ref _groupList, value);
        }

        public Page_3_1_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            this.Title = "自選股群組排序";
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;

            this.AppearingCommand = new DelegateCommand(async () =>
            {

            });

            // The groups' new order is stored on the server when it differs from the order received.
            this.DisappearingCommand = new DelegateCommand(async () =>
            {
                // The comparison is done on the serialized text. A change in order or in any
                // serialized property of a group triggers the save; an unchanged list sends
                // nothing.
                if (JsonConvert.SerializeObject(this.GroupList) != this.OriginalJson)
                {
                    await VerifyResponse(await PRISALIN.Support.ApiCentre.GetInstance().Request06(this.GroupList.ToList()));
                }
            });
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                // If the parameter is missing or is not a List<IC_O_06Group>, the list and the
                // snapshot keep their current values.
                if (parameters.ContainsKey("groups"))
                {
                    if (parameters["groups"] is List<IC_O_06Group> obj)
                    {
                        // GroupList is a new collection built from obj, so reordering it leaves
                        // the list that was received in its original order.
                        this.GroupList = obj.ToObservableCollection();
                        this.OriginalJson = JsonConvert.SerializeObject(obj);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
