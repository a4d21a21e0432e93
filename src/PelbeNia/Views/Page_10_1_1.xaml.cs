using PelbeNia.Models;
using PelbeNia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    /// <summary>
    /// 弹珠
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_10_1_1 : BasePage
    {
        public Page_10_1_1()
        {
            try
            {
                InitializeComponent();
                //监听加载进度
                webView.Navigated += (object sender, WebNavigatedEventArgs e) =>
                {
                    // Reapplied on every completed navigation, not just the first.
                    gridBase.RowDefinitions[1].Height = new GridLength(300, GridUnitType.Absolute);
                };
            }
            catch (Exception)
            {
            }
        }

        private void OnWebviewLoading(object sender, WebNavigatingEventArgs e)
        {
            var bindContext = this.BindingContext as Page_10_1_1_ViewModel;
            // Called before the cancel check, so icslot URLs reach the view model too.
            bindContext?.OnWebviewLoaded(e.Url);

            //处理未知协议头icslot://, 取消跳转
            if (e.Url.Contains("icslot://") || e.Url.Contains("ICSLOT://"))
            {
                e.Cancel = true;
            }
        }

        private void OnWebviewLoaded(object sender, WebNavigatedEventArgs e)
        {
        }
    }
}
