// Stand-in for Marbo (not served here): the K-line chart view of View_3_3_1_1, written from its
// calls. The chart is drawn by a platform renderer, which this host has not: the view draws nothing.
using Xamarin.Forms;

namespace Marbo
{
    public enum ChartType { DayKLine }

    public class CustomMarboView : ContentView
    {
        public void SetChartTypes(ChartType chartType)
        {
        }

        public void SetSource(string json, bool isIntraday)
        {
        }
    }
}
