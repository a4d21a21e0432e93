/*
 * Code-behind that forwards page events to its view model: tapping search runs the command bound
 * to searchBtn, finishing a search entry runs the view model's SearchCommand, and a carousel
 * Position change calls OnPositionChanged. Both view-model paths cast BindingContext and do
 * nothing when it is not a Page_9_1_1_ViewModel.
 */
using PelbeNia.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PelbeNia.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_9_1_1 : BasePage
    {
        public Page_9_1_1()
        {
            try
            {
                InitializeComponent();
                this.Disappearing += (s, e) =>
                {
                  
                };
            }
            catch (Exception ex)
            {

            }
        }

        public  void OnSearchTapped(object sender, EventArgs e)
        {
            // A tap with no bound command, or one whose CanExecute is false, is ignored rather
            // than throwing.
            if (searchBtn.Command != null
                && searchBtn.Command.CanExecute(null))
            {
                searchBtn.Command.Execute(null);
            }
        }

        private void OnCarouselPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The view model's property name is used as the string "Position", so this matches the
            // carousel's own Position property changing.
            if (e.PropertyName == nameof(Page_9_1_1_ViewModel.Position))
            {
                //通知ViewModel Position發生變化 , 這邊紙能透過 偽event get Sender NewValue進行處理
                var viewmodel = this.BindingContext as Page_9_1_1_ViewModel;
                if (viewmodel != null)
                {
                    viewmodel.OnPositionChanged();
                }
            }
        }

        public void OnSearchComplate(object sender, EventArgs e)
        {
            var viewmodel = this.BindingContext as Page_9_1_1_ViewModel;
            // The command's CanExecute gate keeps a completed entry from starting a search while
            // the command is disabled.
            if (viewmodel != null
                   && viewmodel.SearchCommand.CanExecute(null))
            {
                //執行搜尋指令
                viewmodel.SearchCommand.Execute(null);
            }
        }
    }
}
