/*
 * Shows the items of ItemsSource as a horizontal row of labels with no gaps, and keeps the label
 * at index Position highlighted. A new ItemsSource is handed to the follower, which was given the
 * Children collection and CreateSegment as the way to make each label. Tapping a label writes its
 * index into Position, and every change of Position recolours all labels through ShowPosition.
 */
using System.Collections;
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A row of segments, one per title of ItemsSource. Tapping a segment sets Position (two-way)
    /// to its index, and the segment at Position is shown as chosen.
    /// </summary>
    public class SegmentedControl : StackLayout
    {
        static readonly Color ChosenColor = Color.FromHex("#B50033");

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(SegmentedControl), null, propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable)._follower.Follow((IEnumerable)newValue));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty PositionProperty = BindableProperty.Create("Position", typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((SegmentedControl)bindable).ShowPosition());
        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        readonly ItemsSourceFollower _follower;

        public SegmentedControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
            _follower = new ItemsSourceFollower(Children, CreateSegment);
        }

        View CreateSegment(object title, int index)
        {
            var segment = new Label
            {
                Text = title?.ToString(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tap = new TapGestureRecognizer();
            // Setting Position runs ShowPosition through the property's change callback and
            // updates a two-way binding; tapping the segment that is already chosen sets an equal
            // value, which Xamarin.Forms does not treat as a change.
            tap.Tapped += (sender, e) => Position = index;
            segment.GestureRecognizers.Add(tap);
            // ShowPosition runs only when Position changes, so a segment created later has to take
            // its colours here.
            ShowChosen(segment, index == Position);
            return segment;
        }

        void ShowPosition()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                // The cast assumes every child came from CreateSegment. A Position outside 0 to
                // Count-1 leaves every segment unchosen; for example, Position 5 with three
                // segments.
                ShowChosen((Label)Children[i], i == Position);
            }
        }

        static void ShowChosen(Label segment, bool chosen)
        {
            segment.BackgroundColor = chosen ? ChosenColor : Color.Transparent;
            segment.TextColor = chosen ? Color.White : Color.Silver;
        }
    }
}
