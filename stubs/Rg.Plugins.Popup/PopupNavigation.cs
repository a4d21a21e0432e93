// Stand-in for Rg.Plugins.Popup (not served here): the global popup stack and the push/pop
// extensions, written from the app's calls. The extensions ignore their sender (a page's, the
// NavigationPage's or the popup's own Navigation) and work on the one stack.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>The popups shown, the top one last.</summary>
        public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

        /// <summary>Puts the page on top and lets it appear; its parent is the application, so it
        /// finds the application's resources.</summary>
        internal Task PushAsync(PopupPage page)
        {
            _stack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>Takes the top page off and lets it disappear; with no popup shown it does nothing.</summary>
        internal Task PopAsync()
        {
            if (_stack.Count == 0)
                return Task.CompletedTask;
            var page = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }

        internal Task PopAllAsync()
        {
            while (_stack.Count > 0)
                PopAsync();
            return Task.CompletedTask;
        }
    }

    /// <summary>The same calls on any sender: the app makes them on a NavigationPage, and from files
    /// that import only this namespace. Where both namespaces are imported, the INavigation ones win.</summary>
    public static class PopupNavigationObjectExtensions
    {
        public static Task PushPopupAsync(this object sender, PopupPage page) => PopupNavigation.Instance.PushAsync(page);

        public static Task PopAllPopupAsync(this object sender) => PopupNavigation.Instance.PopAllAsync();
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page) => PopupNavigation.Instance.PushAsync(page);

        public static Task PopPopupAsync(this INavigation sender) => PopupNavigation.Instance.PopAsync();

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAllAsync();
    }
}
