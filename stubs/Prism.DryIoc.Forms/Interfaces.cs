// Stand-in for Prism's navigation, dialog and dependency interfaces (Prism is not served here),
// written from the app's calls.
using System.Threading.Tasks;

namespace Prism
{
    /// <summary>The platform project's registrations; the app passes it on, and here it is null.</summary>
    public interface IPlatformInitializer
    {
    }
}

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task NavigateAsync(string name);
        Task NavigateAsync(string name, NavigationParameters parameters);
        Task GoBackAsync();
        Task GoBackAsync(NavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public interface IDependencyService
    {
        T Get<T>() where T : class;
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>Makes the page reachable by navigation under its type name.</summary>
        void RegisterForNavigation<TView>() where TView : Xamarin.Forms.Page;
    }
}
