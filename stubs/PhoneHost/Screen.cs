// Stands in for the phone's screen and touch: shows the current page (or the top popup) as text and
// carries out the user's commands on it: tap TEXT, type FIELD TEXT, back, show.
using System;
using System.Collections.Generic;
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
            switch (parts[0])
            {
                case "tap": return Tap(arg);
                case "type":
                    var field = arg.Split(new[] { ' ' }, 2);
                    return Type(field[0], field.Length > 1 ? field[1] : "");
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
            foreach (var view in Visible(Current))
            {
                if (view is Button button && (Shown(button) == text || button.StyleId == text) && button.IsEnabled)
                {
                    (Cover(button) ?? button).SendClicked();
                    return true;
                }
                if (view is Switch toggle && (toggle.StyleId == text || Label(toggle) == text))
                {
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                }
            }
            // A text-less button laid over the label or image in its grid cell takes the tap, as on a phone.
            var cover = Visible(Current).Where(v => v is Label l && Text(l) == text || v is Image i && SourceName(i) == text)
                .Select(Cover).FirstOrDefault(b => b != null);
            if (cover != null)
            {
                cover.SendClicked();
                return true;
            }
            // The innermost tappable view that shows the text (or is named by it).
            var target = Visible(Current).Where(v => v is Label label && Text(label) == text || v is Image image && SourceName(image) == text || v.StyleId == text)
                .Select(Tappable).FirstOrDefault(v => v != null);
            if (target == null)
                return false;
            foreach (var tap in target.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(target);
            return true;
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
                : root is ListView list ? ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(c => c.View).ToArray<Element>()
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
                    && (element.InputTransparent || grid.Children.IndexOf(b) > grid.Children.IndexOf(element))
                    && Spans(Grid.GetRow(b), Grid.GetRowSpan(b), Grid.GetRow(element)) && Spans(Grid.GetColumn(b), Grid.GetColumnSpan(b), Grid.GetColumn(element)));
                if (button != null)
                    return button;
            }
            return null;
        }

        private static bool Spans(int start, int span, int at) => start <= at && at < start + span;

        /// <summary>A button's text, or the name of the image it shows instead.</summary>
        private static string Shown(Button button) =>
            string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text;

        /// <summary>The name of the image that a text-less button lies over in a layout with no text.</summary>
        private static string Beneath(Button button) => Label(button) != null ? null :
            (button.Parent as Layout<View>)?.Children.OfType<Image>().Select(SourceName).FirstOrDefault(name => name != null);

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
                case WebView web: return $"(web {Address(web.Source)})";
                default: return null;
            }
        }

        private static string Text(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        private static string Label(View view) => (view.Parent as Layout<View>)?.Children.OfType<Label>().Select(Text).FirstOrDefault();

        private static string Placeholder(InputView view) => (view as Entry)?.Placeholder ?? (view as Editor)?.Placeholder;

        private static string SourceName(Image image) => (image.Source as FileImageSource)?.File;

        private static string Address(WebViewSource source) =>
            source is UrlWebViewSource url ? url.Url : source is HtmlWebViewSource html ? "html " + html.BaseUrl : "";
    }
}
