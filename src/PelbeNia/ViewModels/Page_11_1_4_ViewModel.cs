/*
 * Backs the contact page: the constructor sets the shared services and title, and two tap handlers
 * open the dialer and the mail app with fixed contact values.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_11_1_4_ViewModel : Page_Base_ViewModel
    {
        public Page_11_1_4_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "聯絡我們";
        }
        /// <summary>
        /// Signature matches a Xamarin.Forms event handler, so a view can wire it to a tap event
        /// directly.
        /// </summary>
        public void OnMobileTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new System.Uri("tel:+886200000000"));
        }
        public void OnEmailTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new System.Uri(string.Format("mailto:{0}", "service@support.example")));
        }
    }
}
