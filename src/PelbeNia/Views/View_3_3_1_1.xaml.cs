/*
 * Shows a chart control inside chartArea, set to the day K-line chart type, and feeds it data from
 * a View_3_3_1_1_ViewModel. Once that view model becomes the binding context, its refresh and
 * appear events push ChartJson or DayKJson into the chart.
 */
namespace PelbeNia.Views
{
    using Marbo;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using PelbeNia.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_1 : ContentView
    {
        private CustomMarboView glview = new CustomMarboView();
        public View_3_3_1_1()
        {
            try
            {
                InitializeComponent();
                // chartArea exists only after InitializeComponent, so the chart is placed here.
                chartArea.Content = glview;
                glview.SetChartTypes(ChartType.DayKLine);

                // Other binding context types are ignored and leave the chart without data.
                this.BindingContextChanged += (sBindingContextChanged, eBindingContextChanged) =>
                {
                    var viewModel = this.BindingContext as View_3_3_1_1_ViewModel;
                    if (viewModel != null)
                    {
                        viewModel.ChartRefreshed += (s, e) =>
                        {
                            // Both refresh handlers send SetSource to the main thread, while the
                            // Appeared handler calls it on whichever thread raises the event.
                            Device.BeginInvokeOnMainThread(() => 
                            {
                                glview.SetSource(viewModel.ChartJson, true);
                            });
                        };
                        viewModel.DayKRefreshed += (s, e) =>
                        {

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                glview.SetSource(viewModel.DayKJson, false);
                            });

                        };
                        viewModel.Appeared += (s, e) =>
                        {
                            glview.SetSource(viewModel.ChartJson, true);
                        };
                        viewModel.DisAppeared += (s, e) =>
                        {
                        };
                    }
                };

            }
            catch (Exception)
            {

            }
        }
    }
}
