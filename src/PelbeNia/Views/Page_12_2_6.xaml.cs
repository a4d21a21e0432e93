/*
 * Code-behind for a page that forwards taps on news items to its view model's commands and
 * animates the expanding and collapsing of nested stock lists. Each tap handler reads an
 * IC_O_57R_News item from the tapped control's BindingContext and a Page_12_2_6_ViewModel from the
 * page's BindingContext. It runs the command only when both casts succeed and CanExecute agrees.
 * The expand handler reads and rotates an Image beside the button, then fades the children of the
 * EnhancedStackLayout found in the grandparent Grid. All three handlers swallow any exception
 * silently.
 */
using PelbeNia.ViewModels;
using PelbeNia.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_2_6 : BasePage
    {
        public Page_12_2_6()
        {
            // Builds the controls declared in the XAML, which the handlers below are attached to.
            InitializeComponent();
        }

        /// <summary>
        /// 強制顯示訊息內容
        /// </summary>
        private void News_Tapped(object sender, EventArgs e)
        {
            try
            {
                var control = sender as Label;

                // A sender of any other type, or a null BindingContext, makes the tap do nothing.
                if (control != null)
                {
                    var news = control.BindingContext as IC_O_57R_News;

                    if (news != null)
                    {
                        var viewModel = this.BindingContext as Page_12_2_6_ViewModel;

                        if (viewModel != null)
                        {
                            // Asking CanExecute first means a command that is currently disabled
                            // ignores the tap.
                            if (viewModel.NewsCommand.CanExecute(news))
                                viewModel.NewsCommand.Execute(news);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 下單
        /// </summary>
        private async void Order_Tapped(object sender, EventArgs e)
        {
            try
            {
                // This casts to View rather than Label, so any tapped view whose BindingContext is
                // a news item can place an order.
                var control = sender as View;

                if (control != null)
                {
                    var news = control.BindingContext as IC_O_57R_News;

                    if (news != null)
                    {
                        var viewModel = this.BindingContext as Page_12_2_6_ViewModel;

                        if (viewModel != null)
                        {
                            if (viewModel.StockOrderCommand.CanExecute(news))
                                viewModel.StockOrderCommand.Execute(news);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 展開收合
        /// </summary>
        private void ExpandStock_Clicked(object sender, EventArgs e)
        {
            try
            {
                var control = sender as global::Toolbox.Controls.EnhancedButton;

                if (control != null)
                {
                    var parent = control.Parent as Grid;

                    if (parent != null)
                    {
                        global::Toolbox.Controls.EnhancedStackLayout stkChildren;
                        bool isCollapse = false;
                        Grid parentGrid;

                        var findExpand = parent.Children.FirstOrDefault(f => f is Image);
                        var img = findExpand as Image;

                        if (img != null)
                        {
                            // A rotation of 270 marks the list as collapsed. For example, 270 sets
                            // isCollapse to true, so the arrow turns to 90 and the children fade
                            // in. Any other angle, or no Image at all, leaves it false, so the
                            // list collapses.
                            isCollapse = img.Rotation == 270;

                            // The rotation is started without awaiting it, so the fade below
                            // begins at once instead of after the 500 ms turn.
                            Task.Run(async () =>
                            {
                                if (isCollapse)
                                    await img.RotateTo(90, 500);
                                else
                                    await img.RotateTo(270, 500);
                            });
                        }

                        // The header Grid sits inside an outer Grid that also holds the child
                        // list.
                        parentGrid = parent.Parent as Grid;

                        if (parentGrid != null)
                        {
                            findExpand = parentGrid.Children.FirstOrDefault(f => f is global::Toolbox.Controls.EnhancedStackLayout);
                            stkChildren = findExpand as global::Toolbox.Controls.EnhancedStackLayout;

                            if (stkChildren != null)
                            {
                                // When collapsing, the list becomes input transparent so its
                                // hidden children stop taking taps.
                                stkChildren.InputTransparent = !isCollapse;

                                Task.Run(async () =>
                                {              
                                    // Children fade one after another at 150 ms each, so four
                                    // children take about 600 ms in total.
                                    foreach (var item in stkChildren.Children)
                                    {
                                        if (!isCollapse)
                                            await item.FadeTo(0, 150);
                                        else
                                            await item.FadeTo(1, 150);
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
