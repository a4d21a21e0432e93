using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>Navigation of the Prism stand-in, as App drives it: routes, view models, parameters.</summary>
    [Collection("Forms")]
    public class PrismNavigationTests
    {
        public class PageA : ContentPage { }
        public class PageB : ContentPage { }

        /// <summary>Logs each navigation call with its mode and "id" parameter.</summary>
        public class LogViewModel : BindableBase, INavigationAware, IDestructible
        {
            public LogViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            {
                Navigation = navigationService;
            }

            public INavigationService Navigation { get; }
            public List<string> Log { get; } = new List<string>();

            public void OnNavigatingTo(NavigationParameters parameters) => Log.Add($"NavigatingTo {parameters.GetNavigationMode()} {parameters["id"]}");
            public void OnNavigatedTo(NavigationParameters parameters) => Log.Add($"NavigatedTo {parameters.GetNavigationMode()} {parameters["id"]}");
            public void OnNavigatedFrom(NavigationParameters parameters) => Log.Add("NavigatedFrom");
            public void Destroy() => Log.Add("Destroy");
        }

        public class PageAViewModel : LogViewModel
        {
            public PageAViewModel(INavigationService n, IPageDialogService p, IDependencyService d) : base(n, p, d) { }
        }

        public class PageBViewModel : LogViewModel
        {
            public PageBViewModel(INavigationService n, IPageDialogService p, IDependencyService d) : base(n, p, d) { }
        }

        public class TestApp : PrismApplication
        {
            public TestApp() : base(null) { }

            public INavigationService Navigator => NavigationService;

            protected override void RegisterTypes(IContainerRegistry containerRegistry)
            {
                containerRegistry.RegisterForNavigation<NavigationPage>();
                containerRegistry.RegisterForNavigation<PageA>();
                containerRegistry.RegisterForNavigation<PageB>();
            }

            protected override void ConfigureViewModelLocator()
            {
                ViewModelLocationProvider.Register<PageA, PageAViewModel>();
                ViewModelLocationProvider.Register<PageB, PageBViewModel>();
            }

            protected override void OnInitialized() { }
        }

        private static async Task<(NavigationPage stack, PageAViewModel a, PageBViewModel b)> OpenDeepLink()
        {
            PhoneHost.PhonePlatform.Init();
            var app = new TestApp();
            await app.Navigator.NavigateAsync("/NavigationPage/PageA/PageB", new NavigationParameters { { "id", 7 } });
            var stack = Assert.IsType<NavigationPage>(app.MainPage);
            var pages = stack.Navigation.NavigationStack;
            Assert.Equal(new[] { typeof(PageA), typeof(PageB) }, pages.Select(p => p.GetType()));
            return (stack, Assert.IsType<PageAViewModel>(pages[0].BindingContext), Assert.IsType<PageBViewModel>(pages[1].BindingContext));
        }

        [Fact]
        public async Task DeepLinkBuildsTheStackAndHandsOnTheParameters()
        {
            var (_, a, b) = await OpenDeepLink();
            Assert.Equal(new[] { "NavigatingTo New 7", "NavigatedTo New 7" }, b.Log);
            Assert.Equal(new[] { "NavigatingTo New 7", "NavigatedTo New 7" }, a.Log);
        }

        [Fact]
        public async Task GoBackPopsHandsTheParametersBackAndDestroysTheLeftPage()
        {
            var (stack, a, b) = await OpenDeepLink();
            await b.Navigation.GoBackAsync(new NavigationParameters { { "id", "saved" } });
            Assert.IsType<PageA>(Assert.Single(stack.Navigation.NavigationStack));
            Assert.Equal("NavigatedTo Back saved", a.Log.Last());
            Assert.Equal(new[] { "NavigatedFrom", "Destroy" }, b.Log.Skip(2));
        }
    }
}
