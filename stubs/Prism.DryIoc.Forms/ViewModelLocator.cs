// Stand-in for Prism.Forms' ViewModelLocationProvider and ViewModelLocator (Prism is not served
// here), written from the app's calls: App pairs views with view models, and Page_WebVideo.xaml
// sets prism:ViewModelLocator.AutowireViewModel.
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<Type, Type> Pairs = new Dictionary<Type, Type>();

        public static void Register<TView, TViewModel>() => Pairs[typeof(TView)] = typeof(TViewModel);

        /// <summary>Builds the page's paired view model, if any, and makes it the BindingContext.</summary>
        internal static void AutowireViewModel(Page page)
        {
            if (Pairs.TryGetValue(page.GetType(), out var viewModel))
                page.BindingContext = global::DryIoc.Container.Resolve(viewModel, new PageNavigationService(page));
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool)newValue)
                        ViewModelLocationProvider.AutowireViewModel((Page)bindable);
                });

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);
    }
}
