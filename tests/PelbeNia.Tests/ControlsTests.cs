using System.Collections.ObjectModel;
using System.Linq;
using Behaviors;
using PelbeNia.Views;
using Toolbox.Controls;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// In the "Forms" collection with the other tests that set up Xamarin.Forms' platform, since
    /// PhonePlatform.Init makes the calling thread the main thread.
    /// </summary>
    [Collection("Forms")]
    public class ControlsTests
    {
        public ControlsTests()
        {
            PhoneHost.PhonePlatform.Init();
        }

        static void Tap(View view)
        {
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
        }

        [Fact]
        public void EnhancedStackLayoutFollowsItsCollection()
        {
            var items = new ObservableCollection<string> { "2330", "2317" };
            var layout = new EnhancedStackLayout
            {
                ItemsSource = items,
                ItemTemplate = new DataTemplate(() => new ViewCell { View = new Label() })
            };
            Assert.Equal(new[] { "2330", "2317" }, layout.Children.Select(c => c.BindingContext));

            items.Add("2454");
            items.Remove("2330");
            Assert.Equal(new[] { "2317", "2454" }, layout.Children.Select(c => c.BindingContext));
        }

        [Fact]
        public void SegmentedControlPositionFollowsTap()
        {
            var control = new SegmentedControl { ItemsSource = new ObservableCollection<string> { "日Ｋ線", "週Ｋ線", "月Ｋ線" } };
            Tap(control.Children[2]);
            Assert.Equal(2, control.Position);
        }

        [Fact]
        public void OptionCheckBoxHandsTappedItemToCommands()
        {
            var option = new CheckBoxOptionObject { conditionName = "MA{0}日以上", defaultValues = { "20" } };
            OptionCheckBoxInfo checkedInfo = null, conditionInfo = null;
            var control = new OptionCheckBox
            {
                ItemsSource = new ObservableCollection<CheckBoxOptionObject> { new CheckBoxOptionObject { conditionName = "量增" }, option },
                CheckBoxCommand = new Command<OptionCheckBoxInfo>(info => checkedInfo = info),
                ConditionCommand = new Command<OptionCheckBoxInfo>(info => conditionInfo = info)
            };
            var row = (Layout<View>)control.Children[1];

            Tap(row.Children[0]);
            Assert.Same(option, checkedInfo.OptionObject);
            checkedInfo.IsChecked = true;
            Assert.Equal("1", option.IsChooes);

            Tap(row.Children[2]);
            Assert.Same(option, conditionInfo.OptionObject);
            Assert.Equal(0, conditionInfo.LastestTappedBoxNo);
            Assert.Equal("20", conditionInfo.CurrentLabel.Text);
        }

        [Fact]
        public void EntryRegulationRefusesTextOutsidePattern()
        {
            var entry = new Entry();
            entry.Behaviors.Add(new EntryRegulation { RegexPattern = "^[0-9]{0,10}$" });
            entry.Text = "0912";
            entry.Text = "0912a";
            Assert.Equal("0912", entry.Text);
            entry.Text = "09123456789";
            Assert.Equal("0912", entry.Text);
        }
    }
}
