/*
 * Drives a stock-screening page where the user browses five strategy categories on a banner
 * carousel, switches each category between long, short and both, and ticks at most five conditions
 * in total. The carousel index (Position) is cast to EStrategyType to pick a category. That
 * category's options are fetched once through Request19, cached unfiltered in a per-category list,
 * and shown filtered by the current long/short code in the matching bound collection. Ticked
 * options live in the shared DataCentre.StrategyStockConditions store, keyed by the Position
 * string, so they outlive this view model and are reused when a category is rebuilt. OnNavigatedTo
 * clears or keeps that store depending on is_new and then loads category 0. The save and result
 * commands hand the selection on to other pages.
 */
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static PRISALIN.Support.DataCentre;

namespace PelbeNia.ViewModels
{
	public class Page_7_1_4_ViewModel : Page_Base_ViewModel, INavigatedAware
	{
		/// <summary>
		/// Label text showing how many conditions may still be ticked; RemainCondition rewrites the
		/// spans of this same instance instead of assigning a new one, so the setter is not
		/// involved.
		/// </summary>
		public FormattedString Condition
		{
			get { return _condition; }
			set { SetProperty(ref _condition, value); }
		}

		public Color LongColor
		{
			get { return _longColor; }
			set { SetProperty(ref _longColor, value); }
		}

		public Color ShortColor
		{
			get { return _shortColor; }
			set { SetProperty(ref _shortColor, value); }
		}

		public Color BothColor
		{
			get { return _bothColor; }
			set { SetProperty(ref _bothColor, value); }
		}

		public double BannerHeight
		{
			get { return _bannerHeight; }
			set { SetProperty(ref _bannerHeight, value); }
		}

		public double CheckBoxWidth
		{
			get { return _checkBoxWidth; }
			set { SetProperty(ref _checkBoxWidth, value); }
		}

		/// <summary>
		/// Carousel index of the visible banner. It also serves as the store key
		/// (Position.ToString()), as the index into _longShortList and, cast to EStrategyType, as
		/// the category. PreCommand and NextCommand keep it within the banner range.
		/// </summary>
		public int Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		public ICommand BannerCommand { private set; get; }
		public ICommand PreCommand { private set; get; }
		public ICommand NextCommand { private set; get; }
		public ICommand LongCommand { private set; get; }
		public ICommand ShortCommand { private set; get; }
		public ICommand BothCommand { private set; get; }
		public ICommand SaveStrategyCommand { private set; get; }
		public ICommand ResultCommand { private set; get; }
		public ICommand CheckBoxCommand { private set; get; }
		public ICommand ConditionCommand { private set; get; }

		public ObservableCollection<Datum_7_1_4_Banner> Banners
		{
			get { return _banners; }
			set { SetProperty(ref _banners, value); }
		}

		public ObservableCollection<CheckBoxOptionObject> CheckBoxes
		{
			get { return _checkBoxes; }
			set { SetProperty(ref _checkBoxes, value); }
		}

		/// <summary>
		/// Set only when SetContainer has just refiltered a category and found no option for the
		/// current long/short code.
		/// </summary>
		public bool EmptyVisible
		{
			get { return _emptyVisible; }
			set { SetProperty(ref _emptyVisible, value); }
		}

		public bool BasicVisible
		{
			get { return _basicVisible; }
			set { SetProperty(ref _basicVisible, value); }
		}

		/// <summary>
		/// Visible, filtered subset of _basicList; the other category collections below follow the
		/// same pattern with their own cached lists.
		/// </summary>
		public ObservableCollection<CheckBoxOptionObject> BasicCheckBoxes
		{
			get { return _basicCheckBoxes; }
			set { SetProperty(ref _basicCheckBoxes, value); }
		}

		public bool ChipVisible
		{
			get { return _chipVisible; }
			set { SetProperty(ref _chipVisible, value); }
		}

		public ObservableCollection<CheckBoxOptionObject> ChipCheckBoxes
		{
			get { return _chipCheckBoxes; }
			set { SetProperty(ref _chipCheckBoxes, value); }
		}

		public bool TechVisible
		{
			get { return _techVisible; }
			set { SetProperty(ref _techVisible, value); }
		}

		public ObservableCollection<CheckBoxOptionObject> TechCheckBoxes
		{
			get { return _techCheckBoxes; }
			set { SetProperty(ref _techCheckBoxes, value); }
		}

		public bool MarketVisible
		{
			get { return _marketVisible; }
			set { SetProperty(ref _marketVisible, value); }
		}

		public ObservableCollection<CheckBoxOptionObject> MarketCheckBoxes
		{
			get { return _marketCheckBoxes; }
			set { SetProperty(ref _marketCheckBoxes, value); }
		}

		public bool FinanceVisible
		{
			get { return _financeVisible; }
			set { SetProperty(ref _financeVisible, value); }
		}

		public ObservableCollection<CheckBoxOptionObject> FinanceCheckBoxes
		{
			get { return _financeCheckBoxes; }
			set { SetProperty(ref _financeCheckBoxes, value); }
		}

		public Page_7_1_4_ViewModel(
				INavigationService navigationService,
				IPageDialogService pageDialogService,
				IDependencyService dependencyService
			)
		{
			// Total number of conditions allowed across all categories; CheckBoxCommand refuses to
			// tick past it and RemainCondition shows what is left of it.
			_strategyCount = 5;
			_longShortPage = "0";
			_strategyName = "";
			_memberStrategyId = "";
			_isNew = true;
			// One long/short code per banner, all starting at "0" (both), which is why only
			// _bothColor starts highlighted.
			_longShortList = new List<string> { "0", "0", "0", "0", "0" };
			_condition = new FormattedString();
			_longColor = Color.Transparent;
			_shortColor = Color.Transparent;
			_bothColor = Color.FromHex("3F9EB3");
			// Scales the banner to the device width at a 320:175 ratio; a 360-wide device gives
			// 360 / 320 * 175 = 196.875.
			_bannerHeight = DataCentre.GetInstance().Device.Width / 320.0 * 175.0;
			// Needs Application.Current.MainPage already set and the fontSizeMicro resource stored
			// as a double, otherwise the cast throws during construction.
			_checkBoxWidth = Application.Current.MainPage.Width - (double)Application.Current.Resources["fontSizeMicro"] * 2.0;
			_tempDateTime = DateTime.Now;
			_banners = new ObservableCollection<Datum_7_1_4_Banner>();
			_basicList = new List<CheckBoxOptionObject>();
			_chipList = new List<CheckBoxOptionObject>();
			_techList = new List<CheckBoxOptionObject>();
			_marketList = new List<CheckBoxOptionObject>();
			_financeList = new List<CheckBoxOptionObject>();
			_checkBoxes = new ObservableCollection<CheckBoxOptionObject>();
			_basicVisible = true;
			_basicCheckBoxes = new ObservableCollection<CheckBoxOptionObject>();
			_chipCheckBoxes = new ObservableCollection<CheckBoxOptionObject>();
			_techCheckBoxes = new ObservableCollection<CheckBoxOptionObject>();
			_marketCheckBoxes = new ObservableCollection<CheckBoxOptionObject>();
			_financeCheckBoxes = new ObservableCollection<CheckBoxOptionObject>();

			NavigationService = navigationService;
			PageDialogService = pageDialogService;
			DependencyService = dependencyService;

			Title = "策略選股";
			// The store is shared through DataCentre, so conditions already ticked elsewhere count
			// against the limit at once; an empty store shows 5.
			RemainCondition(_strategyCount - CountCondition());
			Banners = new ObservableCollection<Datum_7_1_4_Banner>
			{
				new Datum_7_1_4_Banner(){ image = "img_bn_2" },
				new Datum_7_1_4_Banner(){ image = "img_bn_3" },
				new Datum_7_1_4_Banner(){ image = "img_bn_1" },
				new Datum_7_1_4_Banner(){ image = "img_bn_4" },
				new Datum_7_1_4_Banner(){ image = "img_bn_5" },
			};

			// Each appearance sends the list event, then shows the guide popup once, tracked by
			// Settings.Guide_StrategyAdd_7_1; any exception from the guide step is swallowed.
			AppearingCommand = new DelegateCommand(async () => {
				DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.strategyStockPickingList, string.Empty);

				try
				{
					if (Settings.Guide_StrategyAdd_7_1 == false)
					{
						var nav = Application.Current.MainPage as NavigationPage;
						if (nav != null)
						{
							// This exit comes before the flag is set, so on such devices the guide
							// is tried again on the next appearance instead of being marked as
							// shown.
							if (((Device.RuntimePlatform == Device.Android) && (DeviceInfo.Name.ToUpper().Contains("HTC")) && (Battery.EnergySaverStatus == EnergySaverStatus.On)))
							{
								return;
							}
							Settings.Guide_StrategyAdd_7_1 = true;

							await nav.Navigation.PushPopupAsync(
								new Popup_Guide
								{
									IsButtomTop = true,
									GuideDetail =
									{
										"guide_7_1_0",
									},
								});
						}
					}
				}
				catch(Exception)
				{

				}
			});

			DisappearingCommand = new DelegateCommand(() =>
			{
				
			});

			BannerCommand = new DelegateCommand<object>(async(obj) =>
			{
				// A banner already loaded only restores its saved long/short code and switches
				// visibility without refiltering; an unloaded one is debounced before Request19
				// runs.
				if(obj is int position)
				{
					var type = (EStrategyType)position;
					if(GetContainer(type) != null && GetContainer(type).Count > 0)
					{
						SetLongShortPage(_longShortList[position]);
						SetContainer(type, null, false);
					}
					else
					{
						// Debounce: each call stamps the time, waits 700 ms, and loads only if no
						// later call restamped it. 6,900,000 ticks is 0.69 s. With swipes at 0 ms
						// and 300 ms, the first call wakes at 700 ms, sees 400 ms elapsed and
						// stops. The second wakes at 1000 ms, sees 700 ms and loads.
						_tempDateTime = DateTime.Now;
						await Task.Delay(700);
						_tempPos = position;
						// _tempPos was just set to position, so this checks that the carousel did
						// not move to another banner during the delay.
						if(_tempPos == Position)
						{
							if((DateTime.Now - _tempDateTime).Ticks > 6900000)
							{
								SetLongShortPage(_longShortList[position]);
								await SetPage(position);
							}
						}
					}
				}
			});

			PreCommand = new DelegateCommand(() =>
			{
				// Clamped to the banner range with no wrap-around at either end; NextCommand does
				// the same at the upper end.
				if (Position > 0)
				{
					Position = Position - 1;
				}
			});

			NextCommand = new DelegateCommand(() =>
			{
				if (Position < Banners.Count - 1)
				{
					Position = Position + 1;
				}
			});

			// Codes are "1" long, "2" short and "0" both. SetLongShortPage must store the code
			// before SetContainer runs, because SetContainer filters by _longShortPage. The null
			// list makes it refilter the cached list.
			LongCommand = new DelegateCommand(() =>
			{
				SetLongShortPage("1");
				SetContainer((EStrategyType)Position, null, true);
			});

			ShortCommand = new DelegateCommand(() =>
			{
				SetLongShortPage("2");
				SetContainer((EStrategyType)Position, null, true);
			});

			BothCommand = new DelegateCommand(() =>
			{
				SetLongShortPage("0");
				SetContainer((EStrategyType)Position, null, true);
			});

			SaveStrategyCommand = new DelegateCommand(async() =>
			{
				// Only the number of keys is checked here, not the number of ticked conditions
				// under them.
				if(DataCentre.GetInstance().StrategyStockConditions.Keys.Count() > 0)
				{
					Xamarin.Forms.DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.previewSaveStrategyStockPicking, string.Empty);

					NavigationParameters parameters = new NavigationParameters();
					// Page_7_1_2 is pushed for a new strategy; an existing one instead returns to
					// the previous page, with is_new false in the parameters.
					parameters.Add("is_new", _isNew);

					if (_isNew)
					{
						await NavigationService.NavigateAsync("Page_7_1_2", parameters);
					}
					else
					{
						await NavigationService.GoBackAsync(parameters);
					}
				}
				else
				{
					DataCentre.GetInstance().Device.ToastMessage("請選擇一個條件");
				}
			});

			ResultCommand = new DelegateCommand(async() =>
			{
				if (DataCentre.GetInstance().StrategyStockConditions.Keys.Count() > 0)
				{
					NavigationParameters parameters = new NavigationParameters();
					parameters.Add("show_entry", true);
					// Name and id are passed only when editing an existing strategy; both come
					// from OnNavigatedTo.
					if (_isNew == false)
					{
						parameters.Add("strategy_name", _strategyName);
						parameters.Add("member_strategy_id", _memberStrategyId);
					}
					await NavigationService.NavigateAsync("Page_7_1_3", parameters);
				}
				else
				{
					DataCentre.GetInstance().Device.ToastMessage("請選擇一個條件");
				}
			});

			CheckBoxCommand = new DelegateCommand<object>(async(obj) =>
			{
				if (obj is OptionCheckBoxInfo info)
				{
					// Unticking always clears the box, but the store entry and the counter change
					// only if the option is stored under the current Position key.
					if (info.IsChecked == true)
					{
						info.IsChecked = false;
						if (DataCentre.GetInstance().StrategyStockConditions.ContainValue(Position.ToString(), info.OptionObject))
						{
							DataCentre.GetInstance().StrategyStockConditions.Delete(Position.ToString(), info.OptionObject);
							RemainCondition(_strategyCount - CountCondition());
						}
					}
					else
					{
						// Ticking is refused at the limit. With 5 allowed and 5 already stored,
						// the toast is shown and the box stays unticked.
						if(CountCondition() < _strategyCount)
						{
							info.IsChecked = true;
							// Stored under the current banner index as a string. Request19 looks
							// up earlier picks under ConvertStrategyType(strategyId).ToString(),
							// so that conversion has to yield this same key for picks to be
							// restored.
							DataCentre.GetInstance().StrategyStockConditions.Add(Position.ToString(), info.OptionObject);
							RemainCondition(_strategyCount - CountCondition());
						}
						else
						{
							DataCentre.GetInstance().Device.ToastMessage("最多選擇" + _strategyCount.ToString() + "個條件");
						}
					}
				}
			});

			ConditionCommand = new DelegateCommand<object>((obj) =>
			{
				if (obj is OptionCheckBoxInfo info)
				{
					UpdateCondition(info);
				}
			});
		}

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
			
		}

		public async void OnNavigatedTo(NavigationParameters parameters)
		{
			// is_new true starts a blank strategy: the shared store is emptied and the counter
			// reset to the full limit. False keeps the store and sends the reselect event.
			if(parameters.ContainsKey("is_new"))
			{
				_isNew = (bool)parameters["is_new"];
				if (_isNew)
				{
					DataCentre.GetInstance().StrategyStockConditions.Clear();
					RemainCondition(_strategyCount);
				}
				else
				{
					DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.reselectStrategyStockPicking, string.Empty);
				}
			}

			if (parameters.ContainsKey("strategy_name"))
			{
				_strategyName = parameters["strategy_name"].ToString();
			}

			if (parameters.ContainsKey("member_strategy_id"))
			{
				_memberStrategyId = parameters["member_strategy_id"].ToString();
			}

			// Always loads category 0, whether or not any parameters were passed.
			await SetPage(0);
		}

		/// <summary>
		/// Rebuilds three spans: the leading text, the count in yellow, and the trailing text. The
		/// count is the remaining allowance, for example 5 - 3 = 2.
		/// </summary>
		private void RemainCondition(int count)
		{
			Condition.Spans.Clear();
			Condition.Spans.Add(new Span { Text = "剩餘", ForegroundColor = Color.White, FontSize = (double)Application.Current.Resources["fontSizeSmall"] });
			Condition.Spans.Add(new Span { Text = (count).ToString(), ForegroundColor = Color.Yellow, FontSize = (double)Application.Current.Resources["fontSizeSmall"] });
			Condition.Spans.Add(new Span { Text = "個條件", ForegroundColor = Color.White, FontSize = (double)Application.Current.Resources["fontSizeSmall"] });
		}

		/// <summary>
		/// Sums CountValue over every key of the shared store. Key "0" with 2 entries and key "3"
		/// with 1 entry give 3.
		/// </summary>
		private int CountCondition()
		{
			var count = 0;
			for (int i = 0; i < DataCentre.GetInstance().StrategyStockConditions.Count(); i++)
			{
				count = count + DataCentre.GetInstance().StrategyStockConditions.CountValue(DataCentre.GetInstance().StrategyStockConditions.Keys.ToList()[i]);
			}
			return count;
		}

		private void SetLongShortPage(string status)
		{
			// Only indexes 0 to 4 exist. For a larger Position the colours and _longShortPage
			// still change, but the code is not remembered per banner.
			if (Position < _longShortList.Count)
			{
				_longShortList[Position] = status;
			}

			// Highlights the chosen button; a status other than "0", "1" or "2" leaves all three
			// colours as they were.
			switch (status)
			{
				case "1":
					LongColor = Color.FromHex("3F9EB3");
					ShortColor = Color.Transparent;
					BothColor = Color.Transparent;
					break;
				case "2":
					LongColor = Color.Transparent;
					ShortColor = Color.FromHex("3F9EB3");
					BothColor = Color.Transparent;
					break;
				case "0":
					LongColor = Color.Transparent;
					ShortColor = Color.Transparent;
					BothColor = Color.FromHex("3F9EB3");
					break;
			}

			// Sends one select event per category and code pair; a Position outside 0 to 4 sends
			// nothing.
			switch (Position)
			{
				case 0:
					if (status == "0")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFundamentalBothInterest, string.Empty);
					}
					else if (status == "1")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFundamentalLongInterest, string.Empty);
					}
					else if (status == "2")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFundamentalShortInterest, string.Empty);
					}
					break;
				case 1:
					if (status == "0")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingChipBothInterest, string.Empty);
					}
					else if (status == "1")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingChipLongInterest, string.Empty);
					}
					else if (status == "2")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingChipShortInterest, string.Empty);
					}
					break;
				case 2:
					if (status == "0")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingTechnicalBothInterest, string.Empty);
					}
					else if (status == "1")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingTechnicalLongInterest, string.Empty);
					}
					else if (status == "2")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingTechnicalShortInterest, string.Empty);
					}
					break;
				case 3:
					if (status == "0")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingMarketBothInterest, string.Empty);
					}
					else if (status == "1")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingMarketLongInterest, string.Empty);
					}
					else if (status == "2")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingMarketShortInterest, string.Empty);
					}
					break;
				case 4:
					if (status == "0")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFinancialBothInterest, string.Empty);
					}
					else if (status == "1")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFinancialLongInterest, string.Empty);
					}
					else if (status == "2")
					{
						DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.selectStrategyStockPickingFinancialShortInterest, string.Empty);
					}
					break;
			}

			// Set last. SetContainer reads this value as the classId filter, so callers call this
			// method before SetContainer.
			_longShortPage = status;
		}

		/// <summary>
		/// Casts the carousel index straight to EStrategyType and passes on Request19's result.
		/// </summary>
		private async Task<bool> SetPage(int pos)
		{
			return await Request19((EStrategyType)pos);
		}

		private async void UpdateCondition(OptionCheckBoxInfo info)
		{
			// The choices for the tapped slot are one string separated by ';'. Cancelling, or closing
			// the sheet without a choice (null), leaves both the label and the stored value unchanged.
			var data = info.OptionObject.selectionValues[info.LastestTappedBoxNo].Split(';');
			string action = await PageDialogService.DisplayActionSheetAsync("請選擇條件", "取消", null, data);
			if (action != null && action != "取消")
			{
				info.CurrentLabel.Text = action;
				// Request19 fills defaultValues and selectionValues in parallel, one entry per
				// _paramN, so the same index addresses the same parameter in both.
				info.OptionObject.defaultValues[info.LastestTappedBoxNo] = action;
			}
		}

		/// <summary>
		/// Returns a copy of the bound collection for the category, or null for any other value.
		/// Callers treat a non-empty result as meaning the category was already loaded.
		/// </summary>
		private List<CheckBoxOptionObject> GetContainer(EStrategyType strategyType)
		{
			switch(strategyType)
			{
				case EStrategyType.基本:
					return BasicCheckBoxes.ToList();
				case EStrategyType.技術:
					return TechCheckBoxes.ToList();
				case EStrategyType.籌碼:
					return ChipCheckBoxes.ToList();
				case EStrategyType.市場:
					return MarketCheckBoxes.ToList();
				case EStrategyType.財務:
					return FinanceCheckBoxes.ToList();
				default:
					return null;
			}
		}

		/// <summary>
		/// Shows only the chosen category's section. A null list reuses the cached unfiltered list,
		/// and a non-null list replaces that cache. With changLongShort false only visibility
		/// changes, and the bound collection keeps its last filter. Being async void, it returns to
		/// its caller at the first await of ShowLoading.
		/// </summary>
		private async void SetContainer(EStrategyType strategyType, List<CheckBoxOptionObject> list = null, bool changLongShort = true)
		{
			EmptyVisible = false;
			BasicVisible = false;
			TechVisible = false;
			ChipVisible = false;
			MarketVisible = false;
			FinanceVisible = false;
			switch (strategyType)
			{
				case EStrategyType.基本:
					BasicVisible = true;
					if (list == null)
					{
						if(_basicList != null)
						{
							list = _basicList;
						}						
					}
					else
					{
						_basicList = list;
					}
					if (changLongShort)
					{
						await ShowLoading();
						// Keeps options whose classId equals the current code and lists ticked
						// ones (IsChooes true) first. If none remain, the empty view is shown.
						BasicCheckBoxes = new ObservableCollection<CheckBoxOptionObject>(from x in list where x.classId == _longShortPage orderby x.IsChooes descending select x);
						if (BasicCheckBoxes.Count == 0)
						{
							EmptyVisible = true;
						}
						await HideLoading();
					}
					break;
				case EStrategyType.技術:
					TechVisible = true;
					if (list == null)
					{
						if (_techList != null)
						{
							list = _techList;
						}
					}
					else
					{
						_techList = list;
					}
					if (changLongShort)
					{
						await ShowLoading();
						TechCheckBoxes = new ObservableCollection<CheckBoxOptionObject>(from x in list where x.classId == _longShortPage orderby x.IsChooes descending select x);
						if (TechCheckBoxes.Count == 0)
						{
							EmptyVisible = true;
						}
						await HideLoading();
					}
					break;
				case EStrategyType.籌碼:
					ChipVisible = true;
					if (list == null)
					{
						if (_chipList != null)
						{
							list = _chipList;
						}
					}
					else
					{
						_chipList = list;
					}
					if (changLongShort)
					{
						await ShowLoading();
						ChipCheckBoxes = new ObservableCollection<CheckBoxOptionObject>(from x in list where x.classId == _longShortPage orderby x.IsChooes descending select x);
						if (ChipCheckBoxes.Count == 0)
						{
							EmptyVisible = true;
						}
						await HideLoading();
					}
					break;
				case EStrategyType.市場:
					MarketVisible = true;
					if (list == null)
					{
						if (_marketList != null)
						{
							list = _marketList;
						}
					}
					else
					{
						_marketList = list;
					}
					if (changLongShort)
					{
						await ShowLoading();
						MarketCheckBoxes = new ObservableCollection<CheckBoxOptionObject>(from x in list where x.classId == _longShortPage orderby x.IsChooes descending select x);
						if (MarketCheckBoxes.Count == 0)
						{
							EmptyVisible = true;
						}
						await HideLoading();
					}
					break;
				case EStrategyType.財務:
					FinanceVisible = true;
					if (list == null)
					{
						if (_financeList != null)
						{
							list = _financeList;
						}
					}
					else
					{
						_financeList = list;
					}
					if (changLongShort)
					{
						await ShowLoading();
						FinanceCheckBoxes = new ObservableCollection<CheckBoxOptionObject>(from x in list where x.classId == _longShortPage orderby x.IsChooes descending select x);
						if (FinanceCheckBoxes.Count == 0)
						{
							EmptyVisible = true;
						}
						await HideLoading();
					}
					break;
			}
		}

		/// <summary>
		/// Returns false for an unmapped category or a failed response, and true once the category
		/// is shown. An already populated container is reused without a network call.
		/// </summary>
		private async Task<bool> Request19(EStrategyType strategyType)
		{
			var container = GetContainer(strategyType);
			if (container == null)
			{
				return false;
			}

			if (container.Count > 0)
			{
				SetContainer(strategyType, null, false);
				return true;
			}
			await ShowLoading();

			var checkBoxList = new List<CheckBoxOptionObject>();

			// strategyType.ToString() sends the enum member's name as the request argument.
			var response = await ApiCentre.GetInstance().Request19(strategyType.ToString());
			if (await VerifyResponse(response, true))
			{
				for (int i = 0; i < response.strategyList.Count; i++)
				{
					for (int j = 0; j < response.strategyList[i].dataList.Count; j++)
					{
						var checkBoxes = new List<CheckBoxOptionObject>();
						// An option already in the shared store is reused as it is, so its tick
						// and chosen values survive a reload; otherwise a new one is built from
						// the response.
						if(DataCentre.GetInstance().StrategyStockConditions.Keys.Contains(DataCentre.GetInstance().ConvertStrategyType(response.strategyList[i].strategyId).ToString()))
						{
							checkBoxes = DataCentre.GetInstance().StrategyStockConditions[DataCentre.GetInstance().ConvertStrategyType(response.strategyList[i].strategyId).ToString()].Where(x => x.conditionId == response.strategyList[i].dataList[j].filterId).ToList();
						}

						if (checkBoxes.Count > 0)
						{
							checkBoxList.Add(checkBoxes[0]);
						}
						else
						{
							CheckBoxOptionObject checkBoxInfo = new CheckBoxOptionObject();
							checkBoxInfo.conditionId = response.strategyList[i].dataList[j].filterId;
							checkBoxInfo.conditionName = response.strategyList[i].dataList[j].filterName;
							// bs becomes classId, the code compared with _longShortPage when
							// SetContainer filters.
							checkBoxInfo.classId = response.strategyList[i].dataList[j].bs;

							for (int k = 0; k < response.strategyList[i].dataList[j].Range.Count; k++)
							{
								// Parameters are matched by name, not list order: slot k takes the
								// entry named _param{k+1}. A missing name adds empty strings so
								// that the default and selection slots stay aligned.
								var range = response.strategyList[i].dataList[j].Range
									.Where(x => x.Name == $"_param{k + 1}")
									.FirstOrDefault();
								if (range != null)
								{
									checkBoxInfo.defaultValues.Add(range.Default);
									checkBoxInfo.selectionValues.Add(range.Selection);
								}
								else
								{
									checkBoxInfo.defaultValues.Add(string.Empty);
									checkBoxInfo.selectionValues.Add(string.Empty);
								}
							}

							// Replaces each #_paramN# token with {0}. For "A#_param1#B#_param2#",
							// the passes give "A{0}B#_param2#" and then "A{0}B{0}". A token with
							// no closing # stops the loop.
							for (; ; )
							{
								var startIndex = checkBoxInfo.conditionName.IndexOf("#_param", 0);
								var endIndex = checkBoxInfo.conditionName.IndexOf("#", startIndex + 1);
								if (startIndex < 0 || endIndex < 0)
								{
									break;
								}
								var replace = checkBoxInfo.conditionName.Substring(startIndex, endIndex + 1 - startIndex);
								checkBoxInfo.conditionName = checkBoxInfo.conditionName.Replace(replace, "{0}");
							}

							checkBoxList.Add(checkBoxInfo);

						}
					}
				}
				// The fetched list becomes the category cache and is shown filtered by the current
				// long/short code.
				SetContainer(strategyType, checkBoxList, true);
				await HideLoading();
				return true;
			}
			await HideLoading();
			return false;
		}

		private int _strategyCount;

		/// <summary>
		/// Current long/short code ("0", "1" or "2"), used as the classId filter in SetContainer.
		/// </summary>
		private string _longShortPage;

		private string _strategyName;

		private string _memberStrategyId;

		private bool _isNew;

		/// <summary>
		/// Long/short code remembered for each banner index, restored when a loaded banner is
		/// revisited.
		/// </summary>
		private List<string> _longShortList;

		private FormattedString _condition;

		private Color _longColor;

		private Color _shortColor;

		private Color _bothColor;

		private double _bannerHeight;

		private double _checkBoxWidth;

		/// <summary>
		/// Debounce state for BannerCommand: the time of the latest banner call, and the banner
		/// that call was for.
		/// </summary>
		private DateTime _tempDateTime;

		private int _tempPos;

		private int _position;

		private ObservableCollection<Datum_7_1_4_Banner> _banners;

		/// <summary>
		/// Full unfiltered option lists per category, filled by Request19 and refiltered by
		/// SetContainer whenever the long/short code changes.
		/// </summary>
		private List<CheckBoxOptionObject> _basicList;

		private List<CheckBoxOptionObject> _chipList;

		private List<CheckBoxOptionObject> _techList;

		private List<CheckBoxOptionObject> _marketList;

		private List<CheckBoxOptionObject> _financeList;

		private ObservableCollection<CheckBoxOptionObject> _checkBoxes;

		private bool _emptyVisible;

		private bool _basicVisible;

		private ObservableCollection<CheckBoxOptionObject> _basicCheckBoxes;

		private bool _chipVisible;

		private ObservableCollection<CheckBoxOptionObject> _chipCheckBoxes;

		private bool _techVisible;

		private ObservableCollection<CheckBoxOptionObject> _techCheckBoxes;

		private bool _marketVisible;

		private ObservableCollection<CheckBoxOptionObject> _marketCheckBoxes;

		private bool _financeVisible;

		private ObservableCollection<CheckBoxOptionObject> _financeCheckBoxes;
	}
}
