/*
 * Turns a tap on an account-binding button into a run of the view model's binding command. The
 * handler reads the tapped view's BindingContext as a TabObject and its Tag as a LoginTypeEnum. It
 * passes that value to BindingAccountCommand only when the page's BindingContext is a
 * Page_11_2_1_ViewModel and CanExecute accepts it.
 */
using System;
using Xamarin.Forms.Xaml;
using PelbeNia.Models;
using PelbeNia.ViewModels;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_11_2_1 : BasePage
    {
        public Page_11_2_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If any of these type checks fails, the tap does nothing.
        /// </summary>
        void BindingAccount_Clicked(object sender, EventArgs e)
        {
            // Any exception raised while running the command is caught and discarded, so it never
            // leaves the event handler.
            try
            {
                // 取得觸發的 Button
                var source = sender as Xamarin.Forms.View;

                // 取得 Button 按鈕的 BindingContext
                if (source?.BindingContext is TabObject tabItem)
                {
                    // 取得 BindingContext 的 Tag 參數 (登入類型)
                    if (tabItem.Tag is LoginTypeEnum param)
                    {
                        // 取得 ViewModel
                        if (BindingContext is Page_11_2_1_ViewModel viewModel) // 取得 ViewModel
                        {
                            // 判斷 DelegateCommand 是否可執行 Execute 命令
                            if (viewModel.BindingAccountCommand.CanExecute(param))
                            {
                                // 執行 Execute 命令，並放入所需的參數
                                viewModel.BindingAccountCommand.Execute(param);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
