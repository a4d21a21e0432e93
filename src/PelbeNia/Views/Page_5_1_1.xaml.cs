/*
 * Routes tab taps on this Xamarin.Forms page to the bound Page_5_1_1_ViewModel's TapCommand,
 * passing the tapped view's binding context as the command parameter. The constructor builds the
 * XAML-defined layout and hooks the view model's PropertyChanged whenever the page's binding
 * context changes.
 */
using System;
using System.ComponentModel;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_5_1_1 : BasePage
    {
        private IC_O_27RData currentItem { get; set; }

        public Page_5_1_1()
        {
            try
            {
                InitializeComponent();

                // リソースバインド時の更新
                BindingContextChanged += (s, e) =>
                {
                    // The as-cast yields null for a null or differently typed context, so nothing
                    // is hooked then.
                    var viewModel = BindingContext as Page_5_1_1_ViewModel;
                    if (viewModel != null)
                    {
                        // Each change of binding context to a view model adds another
                        // subscription.
                        viewModel.PropertyChanged += (sp, ep) =>
                        {
                        };
                    }
                };
            }
            catch(Exception e)
            {
            }
        }
        /// <summary>
        /// インプレースタブで切り替えたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrTabs_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 新着お知らせ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tab_Clicked(object sender, EventArgs e)
        {
            try
            {
                var view = (sender as View);
                // Taps from a sender that is not a View are ignored.
                if (view == null)
                    return;
                var viewModel = BindingContext as Page_5_1_1_ViewModel;
                if (viewModel != null)
                {
                    // The command's own CanExecute decides whether this tap is acted on.
                    if (viewModel.TapCommand.CanExecute(view.BindingContext))
                    {
                        // The parameter is the tapped view's binding context, not the page's.
                        viewModel.TapCommand.Execute(view.BindingContext);
                    }
                }
            }
            catch(Exception err)
            {
            }
        }
    }
}
