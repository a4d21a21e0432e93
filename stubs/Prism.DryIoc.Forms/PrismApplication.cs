// Stand-in for Prism.DryIoc.Forms' PrismApplication and the DryIoc container behind it (neither is
// served here), written from the app's calls: App derives from PrismApplication and expects its
// registrations, view-model pairs and start-up to run inside the base constructor.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        internal global::DryIoc.Container Container { get; } = new global::DryIoc.Container();

        /// <summary>The application's own navigation: relative names push onto MainPage.</summary>
        protected INavigationService NavigationService { get; set; }

        protected PrismApplication(IPlatformInitializer initializer)
        {
            RegisterTypes(Container);
            ConfigureViewModelLocator();
            NavigationService = new PageNavigationService(null);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureViewModelLocator()
        {
        }

        protected abstract void OnInitialized();
    }
}

namespace DryIoc
{
    /// <summary>The navigation routes, and construction of pages and view models with their services.</summary>
    public class Container : IContainerRegistry
    {
        internal Dictionary<string, Type> Routes { get; } = new Dictionary<string, Type>();

        public void RegisterForNavigation<TView>() where TView : Page => Routes[typeof(TView).Name] = typeof(TView);

        /// <summary>Calls the widest public constructor that takes only known services, handing each
        /// parameter its service; the navigation service given is bound to the page being built.</summary>
        internal static object Resolve(Type type, INavigationService navigation)
        {
            var services = new Dictionary<Type, object>
            {
                [typeof(INavigationService)] = navigation,
                [typeof(IPageDialogService)] = new PageDialogService(),
                [typeof(IDependencyService)] = new DependencyServiceAdapter(),
            };
            var constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => services.ContainsKey(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => services[p.ParameterType]).ToArray());
        }
    }
}

namespace Prism.Events
{
    /// <summary>Placeholder: the app imports this namespace but names none of its types.</summary>
    public interface IEventAggregator
    {
    }
}
