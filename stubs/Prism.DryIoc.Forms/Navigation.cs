// Stand-in for Prism.Forms' page navigation, page dialog and dependency services (Prism is not
// served here), written from the app's calls: the view models get them in their constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.DryIoc;
using Prism.Mvvm;
using Xamarin.Forms;
using static Prism.Mvvm.BindableBase;

namespace Prism.Navigation
{
    /// <summary>Navigation from one page (null: the application's own). Routes are the registered
    /// type names joined by '/'; a leading '/' replaces MainPage, else the pages are pushed.</summary>
    internal class PageNavigationService : INavigationService
    {
        private Page _page;

        public PageNavigationService(Page page)
        {
            _page = page;
        }

        /// <summary>The NavigationPage holding this service's page, else MainPage.</summary>
        private NavigationPage Stack => _page?.Parent as NavigationPage ?? Application.Current.MainPage as NavigationPage;

        internal static Page Current(Page page) => page is NavigationPage stack ? stack.CurrentPage : page;

        public Task NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task NavigateAsync(string name, NavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            parameters.Mode = NavigationMode.New;
            var application = Application.Current;
            var absolute = name.StartsWith("/");
            var stack = absolute ? null : Stack;
            var left = absolute ? Current(application.MainPage) : stack.CurrentPage;
            Page root = null;
            var shown = new List<Page>();
            foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var page = Create(segment);
                if (absolute && root == null)
                {
                    root = page;
                    stack = page as NavigationPage;
                    if (stack != null)
                        continue;
                }
                Notify<INavigatingAware>(page, aware => aware.OnNavigatingTo(parameters));
                if (page != root)
                    await stack.PushAsync(page, false);
                shown.Add(page);
            }
            var replaced = application.MainPage;
            if (absolute)
                application.MainPage = root;
            Notify<INavigatedAware>(left, aware => aware.OnNavigatedFrom(parameters));
            if (absolute)
                Destroy(replaced);
            foreach (var page in shown)
                Notify<INavigatedAware>(page, aware => aware.OnNavigatedTo(parameters));
        }

        public Task GoBackAsync() => GoBackAsync(null);

        public async Task GoBackAsync(NavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            parameters.Mode = NavigationMode.Back;
            var stack = Stack;
            if (stack == null || stack.Navigation.NavigationStack.Count < 2)
                return;
            var left = await stack.PopAsync(false);
            Notify<INavigatedAware>(left, aware => aware.OnNavigatedFrom(parameters));
            Notify<INavigatedAware>(stack.CurrentPage, aware => aware.OnNavigatedTo(parameters));
            Destroy(left);
        }

        /// <summary>Builds the registered page and, unless its XAML asks for it, its view model.</summary>
        private static Page Create(string name)
        {
            var type = ((PrismApplication)Application.Current).Container.Routes[name];
            var navigation = new PageNavigationService(null);
            var page = (Page)global::DryIoc.Container.Resolve(type, navigation);
            navigation._page = page;
            if (!page.IsSet(ViewModelLocator.AutowireViewModelProperty))
                ViewModelLocator.SetAutowireViewModel(page, true);
            return page;
        }

        /// <summary>Calls the page, then its view model, where they implement T.</summary>
        private static void Notify<T>(Page page, Action<T> call) where T : class
        {
            if (page is T aware)
                call(aware);
            if (page?.BindingContext is T model && !ReferenceEquals(model, page))
                call(model);
        }

        /// <summary>Destroys a removed page, or every page of a removed NavigationPage, top first.</summary>
        private static void Destroy(Page page)
        {
            var pages = page is NavigationPage stack ? stack.Navigation.NavigationStack.Reverse() : new[] { page };
            foreach (var removed in pages)
                Notify<IDestructible>(removed, aware => aware.Destroy());
        }
    }
}

namespace Prism.Services
{
    /// <summary>Alerts and action sheets on the page now shown.</summary>
    internal class PageDialogService : IPageDialogService
    {
        private static Page Page => Prism.Navigation.PageNavigationService.Current(Application.Current.MainPage);

        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            Page.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            Page.DisplayAlert(title, message, acceptButton, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            Page.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }

    internal class DependencyServiceAdapter : IDependencyService
    {
        public T Get<T>() where T : class => DependencyService.Get<T>();
    }
}
