/*
 * Lays out one row per ItemsSource item. The rows are built only by CreateRow, which _follower is
 * given together with Children in the constructor. A new ItemsSource is handed to
 * _follower.Follow, and any styling property change calls _follower.Rebuild. Each row gets its own
 * OptionCheckBoxInfo. Taps fill in that info (the tapped label and box number) just before the
 * matching command runs, so the commands work from it alone. Styling values are read only while a
 * row is built, which is why every styling change needs a rebuild.
 */
using System.Collections;
using System.Windows.Input;
using Toolbox.Controls;
using Xamarin.Forms;

namespace PelbeNia.Views
{
    /// <summary>
    /// Lists one check box per CheckBoxOptionObject of ItemsSource. Each "{0}" in the option's
    /// conditionName is shown as a condition box holding the matching defaultValues entry. The
    /// control does not tick anything itself: a tap on the check box or the name runs
    /// CheckBoxCommand, and a tap on a condition box runs ConditionCommand, each with the row's
    /// OptionCheckBoxInfo, whose IsChecked and CurrentLabel the commands then change.
    /// </summary>
    public class OptionCheckBox : StackLayout
    {
        /// <summary>
        /// Hook draws a square box with "✓"; Spot draws a round box with "●".
        /// </summary>
        public enum ECheckBox
        {
            Hook,
            Spot
        }

        /// <summary>
        /// Every property change lays the rows out again, so the order in which XAML or code sets
        /// them does not matter.
        /// </summary>
        static BindableProperty Create<T>(string name, T defaultValue)
        {
            return BindableProperty.Create(name, typeof(T), typeof(OptionCheckBox), defaultValue, propertyChanged: (bindable, oldValue, newValue) => ((OptionCheckBox)bindable)._follower.Rebuild());
        }

        /// <summary>
        /// Declared without Create because it passes the new collection to Follow instead of
        /// rebuilding; a null ItemsSource is passed through as null.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(OptionCheckBox), null, propertyChanged: (bindable, oldValue, newValue) => ((OptionCheckBox)bindable)._follower.Follow((IEnumerable)newValue));
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }

        /// <summary>
        /// Not a rebuild trigger: each tap reads the command when it happens, so a command bound
        /// after the rows exist still takes effect.
        /// </summary>
        public static readonly BindableProperty CheckBoxCommandProperty = BindableProperty.Create("CheckBoxCommand", typeof(ICommand), typeof(OptionCheckBox), null);
        public ICommand CheckBoxCommand { get { return (ICommand)GetValue(CheckBoxCommandProperty); } set { SetValue(CheckBoxCommandProperty, value); } }

        public static readonly BindableProperty ConditionCommandProperty = BindableProperty.Create("ConditionCommand", typeof(ICommand), typeof(OptionCheckBox), null);
        public ICommand ConditionCommand { get { return (ICommand)GetValue(ConditionCommandProperty); } set { SetValue(ConditionCommandProperty, value); } }

        public static readonly BindableProperty ModeProperty = Create("Mode", ECheckBox.Hook);
        public ECheckBox Mode { get { return (ECheckBox)GetValue(ModeProperty); } set { SetValue(ModeProperty, value); } }

        /// <summary>
        /// Used as both the width and the height of the check frame. The hook's font is 0.6 of it,
        /// so 20 gives 12.
        /// </summary>
        public static readonly BindableProperty CheckBoxSizeProperty = Create("CheckBoxSize", 20d);
        public double CheckBoxSize { get { return (double)GetValue(CheckBoxSizeProperty); } set { SetValue(CheckBoxSizeProperty, value); } }

        public static readonly BindableProperty CheckBoxBackgroundColorProperty = Create("CheckBoxBackgroundColor", Color.White);
        public Color CheckBoxBackgroundColor { get { return (Color)GetValue(CheckBoxBackgroundColorProperty); } set { SetValue(CheckBoxBackgroundColorProperty, value); } }

        public static readonly BindableProperty CheckBoxBorderColorProperty = Create("CheckBoxBorderColor", Color.Gray);
        public Color CheckBoxBorderColor { get { return (Color)GetValue(CheckBoxBorderColorProperty); } set { SetValue(CheckBoxBorderColorProperty, value); } }

        public static readonly BindableProperty CheckBoxHookColorProperty = Create("CheckBoxHookColor", Color.Black);
        public Color CheckBoxHookColor { get { return (Color)GetValue(CheckBoxHookColorProperty); } set { SetValue(CheckBoxHookColorProperty, value); } }

        public static readonly BindableProperty ConditionBoxSizeProperty = Create("ConditionBoxSize", 40d);
        public double ConditionBoxSize { get { return (double)GetValue(ConditionBoxSizeProperty); } set { SetValue(ConditionBoxSizeProperty, value); } }

        /// <summary>
        /// An int because it is assigned straight to a Frame's CornerRadius.
        /// </summary>
        public static readonly BindableProperty ConditionBoxRadiusProperty = Create("ConditionBoxRadius", 0);
        public int ConditionBoxRadius { get { return (int)GetValue(ConditionBoxRadiusProperty); } set { SetValue(ConditionBoxRadiusProperty, value); } }

        public static readonly BindableProperty ConditionBackgroundColorProperty = Create("ConditionBackgroundColor", Color.White);
        public Color ConditionBackgroundColor { get { return (Color)GetValue(ConditionBackgroundColorProperty); } set { SetValue(ConditionBackgroundColorProperty, value); } }

        public static readonly BindableProperty ConditionBorderColorProperty = Create("ConditionBorderColor", Color.Gray);
        public Color ConditionBorderColor { get { return (Color)GetValue(ConditionBorderColorProperty); } set { SetValue(ConditionBorderColorProperty, value); } }

        public static readonly BindableProperty ConditionColorProperty = Create("ConditionColor", Color.Gray);
        public Color ConditionColor { get { return (Color)GetValue(ConditionColorProperty); } set { SetValue(ConditionColorProperty, value); } }

        public static readonly BindableProperty ConditionFontSizeProperty = Create("ConditionFontSize", 12d);
        public double ConditionFontSize { get { return (double)GetValue(ConditionFontSizeProperty); } set { SetValue(ConditionFontSizeProperty, value); } }

        /// <summary>
        /// With FixConditionMode every condition box is ConditionBoxSize wide; otherwise it fits its
        /// value.
        /// </summary>
        public static readonly BindableProperty FixConditionModeProperty = Create("FixConditionMode", false);
        public bool FixConditionMode { get { return (bool)GetValue(FixConditionModeProperty); } set { SetValue(FixConditionModeProperty, value); } }

        public static readonly BindableProperty FontColorProperty = Create("FontColor", Color.Black);
        public Color FontColor { get { return (Color)GetValue(FontColorProperty); } set { SetValue(FontColorProperty, value); } }

        public static readonly BindableProperty FontSizeProperty = Create("FontSize", 14d);
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }

        /// <summary>
        /// With WrapMode a row wraps its parts onto more lines within WrapWidth; otherwise it stays
        /// on one line.
        /// </summary>
        public static readonly BindableProperty WrapModeProperty = Create("WrapMode", false);
        public bool WrapMode { get { return (bool)GetValue(WrapModeProperty); } set { SetValue(WrapModeProperty, value); } }

        /// <summary>
        /// -1 is the Xamarin.Forms value for no width request, so WrapMode without a WrapWidth
        /// leaves the row's width unconstrained.
        /// </summary>
        public static readonly BindableProperty WrapWidthProperty = Create("WrapWidth", -1d);
        public double WrapWidth { get { return (double)GetValue(WrapWidthProperty); } set { SetValue(WrapWidthProperty, value); } }

        /// <summary>
        /// Created in the constructor, before any property-changed callback can reach it through
        /// the helpers above.
        /// </summary>
        readonly ItemsSourceFollower _follower;

        public OptionCheckBox()
        {
            _follower = new ItemsSourceFollower(Children, CreateRow);
        }

        View CreateRow(object item, int index)
        {
            // Items must be CheckBoxOptionObject, or the cast throws while the row is built.
            var option = (CheckBoxOptionObject)item;
            var info = new OptionCheckBoxInfo { OptionObject = option, RowIndex = index };
            Layout<View> row;
            if (WrapMode)
            {
                row = new FlexLayout { Wrap = FlexWrap.Wrap, AlignItems = FlexAlignItems.Center, WidthRequest = WrapWidth };
            }
            else
            {
                row = new StackLayout { Orientation = StackOrientation.Horizontal };
            }

            // The hook stays hidden until the option is chosen ("1"); CheckBoxCommand shows it
            // through info.IsChecked.
            info.Check = new Label
            {
                Text = Mode == ECheckBox.Spot ? "●" : "✓",
                TextColor = CheckBoxHookColor,
                FontSize = CheckBoxSize * 0.6,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = option.IsChooes == "1"
            };
            var box = new Frame
            {
                Content = info.Check,
                Padding = 0,
                HasShadow = false,
                WidthRequest = CheckBoxSize,
                HeightRequest = CheckBoxSize,
                CornerRadius = Mode == ECheckBox.Spot ? (float)(CheckBoxSize / 2) : 0,
                BorderColor = CheckBoxBorderColor,
                BackgroundColor = CheckBoxBackgroundColor,
                VerticalOptions = LayoutOptions.Center
            };
            // A tap with no CheckBoxCommand bound does nothing.
            row.Children.Add(WithTap(box, () => CheckBoxCommand?.Execute(info)));

            // StringSplitOptions.None keeps empty parts, so there is always one part more than
            // there are "{0}" markers. For example, "大於{0}小於{0}" gives "大於", "小於" and "", which
            // lay out as 大於, box 0, 小於, box 1.
            var parts = option.conditionName.Split(new[] { "{0}" }, System.StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    // Each box goes before its following text part, so box numbers count the
                    // markers from 0 in order.
                    row.Children.Add(CreateConditionBox(info, i - 1));
                }
                // Empty parts, such as the one after a trailing "{0}", add no label.
                if (parts[i].Length > 0)
                {
                    var text = new Label { Text = parts[i], TextColor = FontColor, FontSize = FontSize, VerticalOptions = LayoutOptions.Center };
                    // The name text runs the same command as the check box, so tapping either
                    // toggles the row.
                    row.Children.Add(WithTap(text, () => CheckBoxCommand?.Execute(info)));
                }
            }
            return row;
        }

        /// <summary>
        /// Box number boxNo shows defaultValues[boxNo]; a tap tells ConditionCommand which box and
        /// label were tapped.
        /// </summary>
        View CreateConditionBox(OptionCheckBoxInfo info, int boxNo)
        {
            var values = info.OptionObject.defaultValues;
            var value = new Label
            {
                Text = boxNo < values.Count ? values[boxNo] : "",
                TextColor = ConditionColor,
                FontSize = ConditionFontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Labels are added in box order, so this list follows the box numbering.
            info.LabelList.Add(value);
            var box = new Frame
            {
                Content = value,
                Padding = new Thickness(4, 0),
                HasShadow = false,
                CornerRadius = ConditionBoxRadius,
                BorderColor = ConditionBorderColor,
                BackgroundColor = ConditionBackgroundColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(2, 0)
            };
            if (FixConditionMode)
            {
                box.WidthRequest = ConditionBoxSize;
            }
            // CurrentLabel and LastestTappedBoxNo are set before the command runs, because the
            // command reads them to pick the choices and update the label.
            return WithTap(box, () =>
            {
                info.CurrentLabel = value;
                info.LastestTappedBoxNo = boxNo;
                ConditionCommand?.Execute(info);
            });
        }

        /// <summary>
        /// Adds the tap handler and returns the same view, so it can be used inline while a row is
        /// built.
        /// </summary>
        static View WithTap(View view, System.Action tapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => tapped();
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
