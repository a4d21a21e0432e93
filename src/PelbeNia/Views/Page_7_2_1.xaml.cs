/*
 * Code-behind for a page built around a Syncfusion list, which passes the list's taps,
 * swipe-deletes, drags and an add tap to the commands of the named elements itemBtn, deleteBtn,
 * dragBtn and addStrategyBtn, so the logic lives in those bound commands. When the page appears,
 * it gives the view model the list's displayed items.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using PelbeNia.ViewModels;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_2_1 : BasePage
    {
        public Page_7_2_1()
        {
            try
            {

                InitializeComponent();

            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (this.BindingContext is Page_7_2_1_ViewModel viewModel)
            {
                // Runs only when the binding context is this page's view model. It receives the
                // items as the list currently displays them, not the raw source.
                viewModel.DisplayItemList = listView.DataSource.DisplayItems;
            }
        }

        // 點擊項目
        public void OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (itemBtn != null && itemBtn.Command.CanExecute(null))
            {
                // CanExecute is checked with null, but Execute receives the tapped item's data.
                itemBtn.Command.Execute(e.ItemData);
            }
        }

        public void SwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {

        }

        public void SwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
        }

        // 點擊刪除項目
        public void OnDeleteItemTapped(object sender, TappedEventArgs e)
        {
            if (deleteBtn.Command != null
                && deleteBtn.Command.CanExecute(null)
                && sender is Grid grid)
            {
                // The tapped Grid's binding context is the row item to delete.
                deleteBtn.Command.Execute(grid.BindingContext);
                // Closes the open swipe without animation once the delete command has run.
                listView.ResetSwipe(false);
            }
        }

        //拖曳項目
        public void OnItemDragging(object sender, ItemDraggingEventArgs e)
        {

            if (dragBtn.Command != null
                && dragBtn.Command.CanExecute(null))
            {
                // Passes the whole drag event arguments rather than only the item.
                dragBtn.Command.Execute(e);
            }
        }

        // 新增項目
        public void OnAddTapped(object sender, EventArgs e)
        {
            if (addStrategyBtn.Command != null
                && addStrategyBtn.Command.CanExecute(null))
            {
                addStrategyBtn.Command.Execute(e);
            }
        }
    }
}
