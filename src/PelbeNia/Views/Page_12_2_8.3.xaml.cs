using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PelbeNia.Helpers;
using PelbeNia.Models;
using PelbeNia.Resx;
using PelbeNia.Services;
using PelbeNia.Services.User;
using PelbeNia.Validations;
using Plugin.Settings.Abstractions;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Syncfusion;
using Toolbox.Controls;
using Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LayoutJsonHelper = Utility.LayoutJsonHelper;
using MessageModel = PelbeNia.Models.MessageModel;

namespace PelbeNia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_12_2_8 : BasePage {
		public Page_12_2_8 ()
		{
			InitializeComponent ();
		}

		public Page_12_2_8 (MessageModel message) {
			InitializeComponent ();
			DetailModel      model;
			// Attachments with SORTKEY 999 are collected as notes. They get their own section
			// below, which is added only if at least one exists.
			var              notes = message.AttachList.Where (x => x.SORTKEY == 999).ToList();
			Functions.CLog.PagePath().SendLogEvent();

			if (!string.IsNullOrEmpty (message.COMPLETEFILE)) {
				var attachList = Functions.AttachFormMessageModel (message.AttachList,
			                                                       new List<string> {
				                                                       AttachType.BasicBrief,
				                                                       AttachType.LEDOverdue,
				                                                       AttachType.LEDExtend,
				                                                       AttachType.LEDDelay
			                                                       },
			                                                       Functions.AttachDisplayOrder());

				// Section titles are looked up under the current language prefix and are null when
				// that key is missing.
				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_prompt_completefile", null),
					attachList = attachList
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}

			if (!string.IsNullOrEmpty (message.EXAMDOC)) {
				var attachList = Functions.AttachFormMessageModel (message.AttachList,
			                                                       AttachType.BasicIDAttach,
			                                                       Functions.AttachDisplayOrder());

				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_prompt_examdoc", null),
					attachList = attachList
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}
			// When attachments were sent out, only BasicCompleteAttach items are listed. Otherwise
			// that type is merged with three others. Either way, the attachment section is always
			// added, even with no items.
			if (message.SendOutAttach) {
				var attachList = Functions.AttachFormMessageModel (message.AttachList,
			                                                       AttachType.BasicCompleteAttach,
			                                                       Functions.AttachDisplayOrder());
				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_prompt_attach", null),
					attachList = attachList
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}
			else {
				var attachList = Functions.AttachFormMessageModel (message.AttachList,
			                                                       new List<string> {
				                                                       AttachType.BasicAttach,
				                                                       AttachType.CheckAttach,
				                                                       AttachType.IdeaAttach,
				                                                       AttachType.BasicCompleteAttach
			                                                       }, Functions.AttachDisplayOrder());
				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_prompt_attach", null),
					attachList = attachList
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}
			
			if (notes.Any()) {
				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_Prompt_Note", null),
					attachList = notes
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}

			if (message.WarOfStart) {
				model = new DetailModel {
					title = Preferences.Get (Preferences.NowLanguage + "_prompt_warning", null),
					detail = message.WarMemo
				};

				DetailStackLayout.Children.Add (new DetailView (model));
			}
			
			// The report section is skipped when REPORTINFO is empty or contains the literal
			// marker string checked here. Otherwise ParseSql's result supplies the text, shown at
			// size 18.
			if (string.IsNullOrEmpty (message.REPORTINFO) || message.REPORTINFO.IndexOf("計 0 筆資料") != -1  ) { } else {
				LayoutJsonHelper layoutJson = new LayoutJsonHelper ();
				layoutJson = Functions.ParseSql (message.REPORTINFO, message);
				model      = new DetailModel {
					title      = Preferences.Get (Preferences.NowLanguage + "_prompt_bugreport", null),
					detail     = layoutJson.value,
					detailSize = 18
				};
				DetailStackLayout.Children.Add (new DetailView (model));
			}

			// This hide lasts only for "IsLocal" users, who return early below. For other users,
			// REPLYEDOMSG sets the copy button's visibility again, overriding IsSign.
			if (!message.IsSign)
				copyReplyButton.IsVisible = false;

			if (DEVICEPOINT.status==true ) {
				// Device points are listed only when status is true, the status code is none of
				// 10, 60, 65, 70 or 75, and a user ID is stored. Otherwise the whole section is
				// hidden.
				if (!message.STATUSCODE.Equals ("10") && !message.STATUSCODE.Equals ("60") &&
				    !message.STATUSCODE.Equals ("65") && !message.STATUSCODE.Equals ("70") &&
				    !message.STATUSCODE.Equals ("75") && Preferences.Get (Preferences.UserID, null) != null)
					DEVICEPOINT.ItemsSource = Functions.CreateDevicePointList (message.DEVICEPOINT);
				else
					DevicePointStackLayout.IsVisible = false;
			}
			else {
				DevicePointStackLayout.IsVisible = false;
			}

			// An unset UserKind defaults to "IsOuter", so users without a stored kind still go
			// through the reply-button rules.
			if (Preferences.Get (Preferences.UserKind, "IsOuter") == "IsLocal") return;
			
			// This is a string comparison. Only the exact text "False" hides both buttons; null or
			// any other value shows them.
			if (message.REPLYEDOMSG == "False") {
				copyReplyButton.IsVisible = false;
				OtherReplyButton.IsVisible = false;
			} else {
				copyReplyButton.IsVisible = true;
				OtherReplyButton.IsVisible = true;
			}
		}

		/// <summary>
		/// Font size, padding and margin bind to the page's BindingContext through source: this,
		/// not to the row item. The title badge hides through stringToVisible when Title is empty.
		/// </summary>
		private DataTemplate CreateDetailCellTemplate ()
		{
			return new DataTemplate (() => {
				var titleLabel = new Label { TextColor = Xamarin.Forms.Color.White };
				titleLabel.SetBinding (Label.TextProperty, "Title");
				titleLabel.SetBinding (Label.FontSizeProperty,
				                       new Binding ("BindingContext.BasicFont",
				                                    converter: (IValueConverter) FindStaticResource ("convertSize"),
				                                    converterParameter: "18",
				                                    source: this));

				var titleFrame = new Frame {
					CornerRadius      = 7f,
					HorizontalOptions = LayoutOptions.Start,
					Content           = titleLabel
				};
				titleFrame.SetBinding (VisualElement.BackgroundColorProperty, "TitleColor");
				titleFrame.SetBinding (Layout.PaddingProperty,
				                       new Binding ("BindingContext.BasicSpace",
				                                    converter: (IValueConverter) FindStaticResource ("convertPadding"),
				                                    converterParameter: "10 5 10 5",
				                                    source: this));
				titleFrame.SetBinding (View.MarginProperty,
				                       new Binding ("BindingContext.BasicSpace",
				                                    converter: (IValueConverter) FindStaticResource ("convertPadding"),
				                                    converterParameter: "5",
				                                    source: this));
				titleFrame.SetBinding (VisualElement.IsVisibleProperty,
				                       new Binding ("Title",
				                                    converter: (IValueConverter) FindStaticResource ("stringToVisible")));

				var detailLayout = new EnhancedStackLayout {
					Spacing = 0d,
					Padding = new Thickness (0d)
				};
				detailLayout.SetBinding (EnhancedStackLayout.ItemsSourceProperty, "DetailList");
				detailLayout.SetValue (EnhancedStackLayout.ItemTemplateProperty, CreateDetailItemTemplate ());

				var cellLayout = new StackLayout ();
				cellLayout.Children.Add (titleFrame);
				cellLayout.Children.Add (detailLayout);

				return new ViewCell { View = cellLayout };
			});
		}

		/// <summary>
		/// Page resources take precedence over application resources. Null is returned when neither
		/// has the key.
		/// </summary>
		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
