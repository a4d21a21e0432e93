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
                chartArea.Content = glview;
                // The chart type is set once, before any data arrives.
                glview.SetChartTypes(ChartType.DayKLine);

                this.BindingContextChanged += (sBindingContextChanged, eBindingContextChanged) =>
                {
                    var bc = this.BindingContext;
                    var ViewModel_3_3_1_1 = bc as View_3_3_1_1_ViewModel;
                    // Only a View_3_3_1_1_ViewModel context gets handlers; a null or other context
                    // leaves the chart without data.
                    if (ViewModel_3_3_1_1 != null)
                    {
                        ViewModel_3_3_1_1.ChartRefreshed += (s, e) =>
                        {
                            // The view model's events may be raised off the UI thread, so each
                            // redraw is posted to the main thread.
                            Device.BeginInvokeOnMainThread(() => 
                            {
                                glview.SetSource(ViewModel_3_3_1_1.ChartJson, true);
                            });
                        };
                        ViewModel_3_3_1_1.DayKRefreshed += (s, e) =>
                        {

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                glview.SetSource(ViewModel_3_3_1_1.DayKJson, false);
                            });

                        };
                        // Showing the screen again redraws the intraday data directly, without
                        // posting to the main thread.
                        ViewModel_3_3_1_1.Appeared += (s, e) =>
                        {
                            glview.SetSource(ViewModel_3_3_1_1.ChartJson, true);
                        };
                        ViewModel_3_3_1_1.DisAppeared += (s, e) =>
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
