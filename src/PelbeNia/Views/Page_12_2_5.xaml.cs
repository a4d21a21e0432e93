/*
 * Xamarin.Forms page based on BasePage whose constructor only loads its compiled XAML layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    /// <summary>
    /// 消息详情
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_5 : BasePage
    {
        public Page_12_2_5()
        {
            // Any exception from loading the XAML is caught and ignored, so construction still
            // returns a page.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
        }
    }
}
