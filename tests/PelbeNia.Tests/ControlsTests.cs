using System.Collections.ObjectModel;
using System.Linq;
using Behaviors;
using Toolbox.Controls;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    public class ControlsTests
    {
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
