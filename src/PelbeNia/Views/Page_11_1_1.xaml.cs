/*
 * Code-behind for a page that forwards taps to commands bound on two controls declared in its
 * XAML. An avatar tap runs avatarBtn's command with no parameter, and a list item tap runs
 * sfListBtn's command with the tapped item's data.
 */
using PelbeNia.Models;
using System;
using System.ComponentModel;
using Syncfusion.ListView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Toolbox.Controls;
using FFImageLoading.Forms;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_1_1 : BasePage
    {
        public Page_11_1_1()
        {
            try
            {
                InitializeComponent();
            }
            catch(Exception ex)
            {

            }
        }

        private void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                CachedImage   img = new CachedImage();
                if (e.PropertyName == nameof(CachedImage.Height) && sender is CachedImage image)
                {
                }
            }

        public void OnAvatarTapped(object sender, EventArgs e)
        {
            // The tap does nothing when no command is bound or the command reports it cannot run.
            if (avatarBtn.Command != null && avatarBtn.Command.CanExecute(null))
            {
                avatarBtn.Command.Execute(null);
            }
        }
        public void OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (sfListBtn.Command != null && sfListBtn.Command.CanExecute(null))
            {
                // The tapped row's data becomes the command parameter.
                sfListBtn.Command.Execute(e.ItemData);
            }

        }
    }
}
