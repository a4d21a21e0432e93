/*
 * Hosts a two-tab page. It builds both child view models from its own services, fills them when
 * the page appears, and keeps Position in step with the tapped tab. The child requests run one
 * after the other, 63 and then 62, under a single loading indicator.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_10_1_2_ViewModel : Page_Base_ViewModel
    {
        private View_10_1_2_1_ViewModel _viewModel_10_1_2_1;
        public View_10_1_2_1_ViewModel ViewModel_10_1_2_1
        {
            get => _viewModel_10_1_2_1;
            set { SetProperty(ref _viewModel_10_1_2_1, value); }
        }

        private View_10_1_2_2_ViewModel _viewModel_10_1_2_2;
        public View_10_1_2_2_ViewModel ViewModel_10_1_2_2
        {
            get => _viewModel_10_1_2_2;
            set { SetProperty(ref _viewModel_10_1_2_2, value); }
        }

        /// <summary>
        /// Holds the index of the shown tab within Tabs, written by TabCommand.
        /// </summary>
        private int _position;
        public int Position
        {
            get => _position;
            set { SetProperty(ref _position, value); }
        }
        private ObservableCollection<TabObject> _tabs;
        public ObservableCollection<TabObject> Tabs
        {
            get => _tabs;
            set { SetProperty(ref _tabs, value); }
        }
        public ICommand TabCommand { get; private set; }

        public Page_10_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "幸運的今日";

            // The children share this page's navigation, dialog and dependency services instead of
            // getting their own.
            ViewModel_10_1_2_1 = new View_10_1_2_1_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_10_1_2_2 = new View_10_1_2_2_ViewModel(NavigationService, PageDialogService, DependencyService);

            Tabs = new ObservableCollection<TabObject>()
            {
                new TabObject()
                {
                    Title = "我的歷史幸運",
                    SetFixTitleColor = Color.FromHex("96A3AF"),
                    SetChooseTitleColor = Color.FromHex("D3E5FF"),
                },
                new TabObject()
                {
                    Title = "兌換說明",
                    SetFixTitleColor = Color.FromHex("96A3AF"),
                    SetChooseTitleColor = Color.FromHex("D3E5FF"),
                }
            };

            // The first tab starts active, which matches Position's default of 0.
            Tabs[0].Activate();

            AppearingCommand = new DelegateCommand(async () =>
            {
                await ShowLoading();

                // The awaits run in sequence, so the second request starts only after the first
                // completes. Neither bool result is checked, so HideLoading runs whether or not
                // verification passes.
                await ViewModel_10_1_2_1.Request63();
                await ViewModel_10_1_2_2.Request62();

                await HideLoading();
            });

            // Null arguments and arguments that are not TabObject are ignored. For example,
            // tapping the second tab activates it and sets Position to 1.
            TabCommand = new DelegateCommand<object>(obj =>
            {
                var tappedCell = obj as TabObject;
                if (tappedCell != null)
                {
                    tappedCell.Activate();
                    Position = Tabs.IndexOf(tappedCell);
                }
            });

        }
    }
}
