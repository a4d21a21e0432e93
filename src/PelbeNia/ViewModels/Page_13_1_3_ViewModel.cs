/*
 * Draws the index over one of three periods from daily bars that are fetched only once.
 * AppearingCommand fills _bars on the first successful response and then runs ChartTypeCommand for
 * the first period, so the chart shows without a tap. Later period taps only slice the cached bars
 * again. ChartTypeCommand ignores taps until _bars is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 大盤走勢: the 加權指數 closes (Request36 daily bars) over the chosen period, with the change
    /// over it.
    /// </summary>
    public class Page_13_1_3_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// One period button. days is a bar count, and IsSelected raises change notification so the
        /// view can mark the chosen button.
        /// </summary>
        public class Page_13_1_3_Period : BindableBase
        {
            bool _IsSelected;

            public string periodFormated { get; set; }
            public int days { get; set; }

            public bool IsSelected
            {
                get { return _IsSelected; }
                set { SetProperty(ref _IsSelected, value); }
            }
        }

        /// <summary>
        /// Stays null until a response has at least two bars; once set, later appearances skip the
        /// request.
        /// </summary>
        List<IC_O_36R.IC_O_36RData> _bars;

        public List<Page_13_1_3_Period> Periods { get; } = new List<Page_13_1_3_Period>
        {
            new Page_13_1_3_Period { periodFormated = "一週", days = 5 },
            new Page_13_1_3_Period { periodFormated = "兩週", days = 10 },
            new Page_13_1_3_Period { periodFormated = "一個月", days = 20 },
        };

        StockIndexView _Quote;
        public StockIndexView Quote
        {
            get { return _Quote; }
            set { SetProperty(ref _Quote, value); }
        }

        public ICommand ChartTypeCommand { get; private set; }

        public Page_13_1_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "大盤走勢";

            // One bar more than the longest period gives the close before its first day.
            AppearingCommand = new DelegateCommand(async () =>
            {
                if (_bars != null) return;
                // With the longest period at 20 bars, this asks for 21.
                var response = await ApiCentre.GetInstance().Request36("TSE", "TW", "8", (Periods.Last().days + 1).ToString());
                // A null, refused or too-short response leaves _bars null, so the next appearance
                // tries again.
                if (response == null || !await VerifyResponse(response) || response.dataList.Count < 2) return;
                _bars = response.dataList;
                ChartTypeCommand.Execute(Periods[0]);
            });

            ChartTypeCommand = new DelegateCommand<object>((obj) =>
            {
                var period = obj as Page_13_1_3_Period;
                if (period == null || _bars == null) return;
                // Exactly the tapped period ends up selected, and all the others are cleared.
                Periods.ForEach(p => p.IsSelected = p == period);
                // Keeps the last days+1 bars. With 21 bars and 一週 (5), it skips 21 - 5 - 1 = 15
                // and keeps 6; if only 4 bars came back, Math.Max makes the skip 0 and all 4 are
                // kept.
                Quote = new StockIndexView(period.periodFormated, _bars.Skip(Math.Max(0, _bars.Count - period.days - 1)), "");
            });
        }
    }
}
