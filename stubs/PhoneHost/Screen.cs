// Stands in for the phone's screen and touch: shows the current page (or the top popup) as text and
// carries out the user's commands on it: tap TEXT [N], type FIELD TEXT, pick FIELD ITEM, drag ROW TO,
// swipe left|right TEXT, scroll TEXT, notify MESSAGE_ID, resume [MESSAGE_ID], back, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class Screen
    {
        private AlertArguments _alert;
        private ActionSheetArguments _sheet;
        private readonly HashSet<Cell> _appeared = new HashSet<Cell>();

        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _alert = args);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _sheet = args);
        }

        /// <summary>Shows the app's main page as a phone does: the page shown appears, the page left
        /// disappears, on a new main page and on each push and pop.</summary>
        public void Attach(Application app)
        {
            app.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) app.MainPage?.SendDisappearing(); };
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Appear(app.MainPage); };
            Appear(app.MainPage);
        }

        private static void Appear(Page page)
        {
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    if (stack.Count > 1)
                        stack[stack.Count - 2].SendDisappearing();
                    Render(e.Page);
                    e.Page.SendAppearing();
                };
                navigation.Popped += (s, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage?.SendAppearing();
                };
                foreach (var shown in navigation.Navigation.NavigationStack)
                    Render(shown);
            }
            if (page != null)
                Render(page);
            page?.SendAppearing();
        }

        /// <summary>The phone has drawn the page: what the page held back until then (its alerts) goes
        /// ahead, and its web views load.</summary>
        private static void Render(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var web in Visible(page).OfType<WebView>())
                Browser.Attach(web);
        }

        /// <summary>The page on top: the top popup, else the current page of the main page.</summary>
        public static Page Current
        {
            get
            {
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup != null)
                    return popup;
                Page page = Application.Current?.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                    page = container.CurrentPage;
                return page;
            }
        }

        /// <summary>The screen as text: the page's class and title, its visible views in order, and any open alert.</summary>
        public string Show()
        {
            var page = Current;
            var text = new StringBuilder();
            text.AppendLine($"== {page?.GetType().Name} {page?.Title}".TrimEnd());
            foreach (var view in Visible(page))
            {
                // A list's rows appear (ItemAppearing) when first drawn, as a phone's list raises it.
                if (view is ListView list)
                    foreach (var cell in list.TemplatedItems.Where(_appeared.Add).ToList())
                        list.SendCellAppearing(cell);
                var line = Describe(view);
                if (!string.IsNullOrWhiteSpace(line))
                    text.AppendLine("  " + line);
            }
            if (_alert != null)
                text.AppendLine($"!! {_alert.Title}: {_alert.Message} [{_alert.Accept}] [{_alert.Cancel}]");
            if (_sheet != null)
                text.AppendLine($"!! {_sheet.Title}: " + string.Join(" ", _sheet.Buttons.Select(b => $"[{b}]")) + $" [{_sheet.Cancel}]");
            return text.ToString();
        }

        /// <summary>Carries out one command line; false when it found nothing to act on.</summary>
        public bool Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            var field = arg.Split(new[] { ' ' }, 2);
            var rest = field.Length > 1 ? field[1] : "";
            switch (parts[0])
            {
                case "tap": return Tap(arg);
                case "type": return Type(field[0], rest);
                case "pick": return Pick(field[0], rest);
                case "drag": return Drag(arg);
                case "swipe": return Swipe(field[0], rest);
                case "scroll": return Scroll(arg);
                // A push message arrives while the app runs (its type is the message id).
                case "notify": PhoneServices.Phone.Notify(new PelbeNia.Models.FCMCloudMessage { type = arg }); return true;
                // The phone's notification brings the app back to the front with the message id;
                // without one the user brings it back, and the platform sets no id.
                case "resume":
                    if (arg != "")
                        PelbeNia.App.itemID = arg;
                    Application.Current?.SendResume();
                    return true;
                case "back": return Back();
                case "show": return true;
                default: return false;
            }
        }

        private bool Tap(string text)
        {
            if (_alert != null)
            {
                if (text != _alert.Accept && text != _alert.Cancel)
                    return false;
                var alert = _alert;
                _alert = null;
                alert.SetResult(text == alert.Accept);
                return true;
            }
            if (_sheet != null)
            {
                if (text != _sheet.Cancel && !_sheet.Buttons.Contains(text))
                    return false;
                var sheet = _sheet;
                _sheet = null;
                sheet.SetResult(text);
                return true;
            }
            // "TEXT N" takes the Nth match of TEXT, unless TEXT N itself is shown.
            var at = text.LastIndexOf(' ');
            var target = Targets(text).FirstOrDefault()
                ?? (at > 0 && int.TryParse(text.Substring(at + 1), out var n) && n > 0 ? Targets(text.Substring(0, at)).ElementAtOrDefault(n - 1) : null);
            switch (target)
            {
                case IButtonController button:
                    button.SendClicked();
                    return true;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return true;
            }
            // A link of a loaded web page.
            return Visible(Current).OfType<WebView>().Any(web => Browser.Follow(web, text));
        }

        /// <summary>What a tap on the text reaches, in screen order.</summary>
        private static IEnumerable<View> Targets(string text)
        {
            var views = Visible(Current).ToList();
            // A button by its text, image or name (or the text-less button over it), a switch by its name or label.
            return views.Where(v => v is Button b && b.IsEnabled && (Shown(b) == text || b.StyleId == text)
                    || v is ImageButton i && i.IsEnabled && SourceName(i.Source) == text || v is Switch t && (t.StyleId == text || Label(t) == text))
                .Select(v => v is Button ? Cover(v) ?? v : v)
                // A text-less button laid over the label or image in its grid cell takes the tap, as on a phone,
                // and so does the text-less button just before a label (a radio button and its label).
                .Concat(views.Where(v => v is Label l && Text(l) == text || v is Image i && SourceName(i.Source) == text).Select(v => Cover(v) ?? Before(v)))
                // The innermost tappable view that shows the text (or is named by it).
                .Concat(views.Where(v => Shows(v, text)).Select(Tappable))
                // Last, a text-less button by the image the screen names it after.
                .Concat(views.Where(v => v is Button b && b.IsEnabled && Beneath(b) == text))
                .Where(v => v != null).Distinct();
        }

        /// <summary>Chooses an item of a picker found by its title or name, or by the entry it lies over;
        /// a date picker takes a date (yyyy/MM/dd).</summary>
        private bool Pick(string field, string item)
        {
            var picker = Visible(Current).FirstOrDefault(v => (v is Picker || v is DatePicker) && v.IsEnabled && !v.InputTransparent && Field(v) == field);
            if (picker is Picker list && list.Items.Contains(item))
                list.SelectedIndex = list.Items.IndexOf(item);
            else if (picker is DatePicker date && DateTime.TryParseExact(item, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                date.Date = day;
            else
                return false;
            return true;
        }

        /// <summary>Drags a list row (found by its text) onto the row shown at position TO (from 1), as a
        /// finger drags it: the row's drag gesture starts and the other row's drop gesture takes it.</summary>
        private bool Drag(string arg)
        {
            var at = arg.LastIndexOf(' ');
            if (at < 0 || !int.TryParse(arg.Substring(at + 1), out var to))
                return false;
            var row = Visible(Current).Where(v => Shows(v, arg.Substring(0, at)))
                .Select(v => Ancestor(v, e => e is View r && r.GestureRecognizers.OfType<DragGestureRecognizer>().Any())).FirstOrDefault(r => r != null) as View;
            var drop = (row?.Parent as Layout<View>)?.Children.ElementAtOrDefault(to - 1)?.GestureRecognizers.OfType<DropGestureRecognizer>().FirstOrDefault();
            if (drop == null)
                return false;
            var start = row.GestureRecognizers.OfType<DragGestureRecognizer>().First().SendDragStarting(row);
            drop.SendDrop(new DropEventArgs(start.Data.View));
            return true;
        }

        /// <summary>Swipes the carousel that shows the text: left to its next item, right to the one before.</summary>
        private bool Swipe(string direction, string text)
        {
            var carousel = Visible(Current).Where(v => Shows(v, text))
                .Select(v => Ancestor(v, e => e is CarouselView.FormsPlugin.Abstractions.CarouselViewControl) as CarouselView.FormsPlugin.Abstractions.CarouselViewControl).FirstOrDefault(c => c != null);
            var position = (carousel?.Position ?? 0) + (direction == "left" ? 1 : direction == "right" ? -1 : 0);
            if (carousel == null || !carousel.IsSwipeEnabled || position == carousel.Position || position < 0 || position >= carousel.ItemsSource.Cast<object>().Count())
                return false;
            carousel.Position = position;
            return true;
        }

        /// <summary>Scrolls the list that shows the text to its end: its last row comes into view and
        /// raises ItemAppearing, as a phone's list does when the user scrolls down to it.</summary>
        private bool Scroll(string text)
        {
            var list = Visible(Current).Where(v => Shows(v, text)).Select(v => Ancestor(v, e => e is ListView) as ListView).FirstOrDefault(l => l != null);
            var last = list?.TemplatedItems.LastOrDefault();
            if (last == null)
                return false;
            _appeared.Add(last);
            list.SendCellAppearing(last);
            return true;
        }

        /// <summary>Whether the view shows the text (a label's text, an image's name) or is named by it.</summary>
        private static bool Shows(View view, string text) =>
            view is Label label && Text(label) == text || view is Image image && SourceName(image.Source) == text || view.StyleId == text;

        private static Element Ancestor(Element element, Func<Element, bool> match)
        {
            while (element != null && !match(element))
                element = element.Parent;
            return element;
        }

        private bool Type(string field, string text)
        {
            var page = Current;
            var entry = Visible(page).OfType<InputView>().FirstOrDefault(v => Placeholder(v) == field || v.StyleId == field)
                ?? (page?.FindByName<object>(field) as InputView);
            if (entry == null)
                return false;
            entry.Text = text;
            (entry as Entry)?.SendCompleted();
            return true;
        }

        private bool Back()
        {
            // The back key closes an open action sheet without a choice.
            if (_sheet != null)
            {
                var sheet = _sheet;
                _sheet = null;
                sheet.SetResult(null);
                return true;
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                // The app's popups leave the back key to the phone, which closes the popup.
                popup.Navigation.PopPopupAsync();
                return true;
            }
            // On the home page the phone's back key does not leave it: it tells the app ("BackPress"), which asks to log out.
            if (Current is PelbeNia.Views.Page_1_1_1)
            {
                MessagingCenter.Send<object>(this, "BackPress");
                return true;
            }
            return Application.Current?.MainPage?.SendBackButtonPressed() ?? false;
        }

        /// <summary>The visible views of a page in document order.</summary>
        public static IEnumerable<View> Visible(Element root)
        {
            var children = root is ContentPage page ? new Element[] { page.Content }
                : root is ListView list ? list.TemplatedItems.OfType<ViewCell>().Select(c => c.View).ToArray<Element>()
                : root is IElementController controller ? controller.LogicalChildren.ToArray() : new Element[0];
            foreach (var child in children)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                if (child is View view)
                    yield return view;
                foreach (var inner in Visible(child))
                    yield return inner;
            }
        }

        private static Button Cover(View view)
        {
            // Up through the grids: a button after the view, or under it where the view lets taps through.
            for (View element = view; element.Parent is Grid grid; element = grid)
            {
                var button = grid.Children.OfType<Button>().FirstOrDefault(b => string.IsNullOrEmpty(b.Text) && b.IsVisible && b.IsEnabled
                    && (element.InputTransparent || grid.Children.IndexOf(b) > grid.Children.IndexOf(element)) && Covers(b, element)
                    && Spans(Grid.GetRow(b), Grid.GetRowSpan(b), Grid.GetRow(element)) && Spans(Grid.GetColumn(b), Grid.GetColumnSpan(b), Grid.GetColumn(element)));
                if (button != null)
                    return button;
            }
            return null;
        }

        private static bool Spans(int start, int span, int at) => start <= at && at < start + span;

        /// <summary>A button covers the view when it fills its cell, or has the view's own place and size.</summary>
        private static bool Covers(View button, View view) =>
            button.HorizontalOptions.Alignment == LayoutAlignment.Fill && button.VerticalOptions.Alignment == LayoutAlignment.Fill
            || button.HorizontalOptions.Alignment == view.HorizontalOptions.Alignment && button.VerticalOptions.Alignment == view.VerticalOptions.Alignment
                && button.WidthRequest == view.WidthRequest && button.HeightRequest == view.HeightRequest;

        /// <summary>The text-less button in the layout just before a label in a row (a radio button's label).</summary>
        private static Button Before(View label) =>
            label is Label && label.Parent is StackLayout row && row.Children.IndexOf(label) is int at && at > 0
                ? (row.Children[at - 1] as Layout<View>)?.Children.OfType<Button>().FirstOrDefault(b => string.IsNullOrEmpty(b.Text) && b.IsVisible && b.IsEnabled)
                : null;

        /// <summary>A button's text, or the name of the image it shows instead.</summary>
        private static string Shown(Button button) =>
            string.IsNullOrEmpty(button.Text) ? SourceName(button.ImageSource) : button.Text;

        /// <summary>The name of the image that a text-less button lies over in a layout with no text.</summary>
        private static string Beneath(Button button) => Label(button) != null ? null :
            (button.Parent as Layout<View>)?.Children.OfType<Image>().Select(i => SourceName(i.Source)).FirstOrDefault(name => name != null);

        private static View Tappable(View view)
        {
            // A view that lets taps through hands them to a tappable view beneath it in its grid cell.
            if (view.InputTransparent && view.Parent is Grid grid)
                view = grid.Children.FirstOrDefault(c => c != view && c.IsVisible && c.GestureRecognizers.Any()
                    && Spans(Grid.GetRow(c), Grid.GetRowSpan(c), Grid.GetRow(view)) && Spans(Grid.GetColumn(c), Grid.GetColumnSpan(c), Grid.GetColumn(view))) ?? view;
            for (Element element = view; element is View v; element = element.Parent)
                if (v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return v;
            return null;
        }

        private static string Describe(View view)
        {
            switch (view)
            {
                case Label label: return Text(label);
                case Button button: return (Shown(button) ?? Beneath(button)) is string shown ? $"[{shown}]" : null;
                case Entry entry: return $"<{entry.Placeholder ?? entry.StyleId}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}>";
                case Editor editor: return $"<{editor.Placeholder ?? editor.StyleId}: {editor.Text}>";
                case Switch toggle: return $"({(toggle.IsToggled ? "on" : "off")})";
                case ImageButton image: return $"[{SourceName(image.Source)}]";
                case Image image when SourceName(image.Source) is string name && image.GestureRecognizers.Any(): return $"[{name}]";
                case Image image when image.Source is UriImageSource address: return $"(image {address.Uri})";
                case Picker picker: return $"<{Field(picker)} ▾ {picker.SelectedItem}>";
                case DatePicker date: return $"<{Field(date)} ▾ {date.Date:yyyy/MM/dd}>";
                case WebView web: return $"(web {Address(web.Source)})" + string.Concat(Browser.Links(web).Select(link => $" [{link}]"));
                default: return null;
            }
        }

        private static string Text(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        private static string Label(View view) => (view.Parent as Layout<View>)?.Children.OfType<Label>().Select(Text).FirstOrDefault(text => !string.IsNullOrEmpty(text));

        private static string Placeholder(InputView view) => (view as Entry)?.Placeholder ?? (view as Editor)?.Placeholder;

        /// <summary>An image's file name, or the address it is loaded from.</summary>
        private static string SourceName(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString();

        /// <summary>A picker's title or name, or the placeholder of the entry it lies over.</summary>
        private static string Field(View picker) => (picker as Picker)?.Title ?? picker.StyleId
            ?? (picker.Parent as Layout<View>)?.Children.OfType<Entry>().Select(e => e.Placeholder).FirstOrDefault();

        private static string Address(WebViewSource source) =>
            source is UrlWebViewSource url ? url.Url : source is HtmlWebViewSource html ? "html " + html.BaseUrl : "";
    }
}
