// Stand-in for Marbo (not served here): the K-line chart view of View_3_3_1_1, written from its
// calls. The chart is drawn by a platform renderer; here the view keeps its chart type and data.
using Xamarin.Forms;

namespace Marbo
{
    public enum ChartType { DayKLine }

    public class CustomMarboView : ContentView
    {
        public ChartType ChartType { get; private set; }

        /// <summary>The chart data (JSON) last given.</summary>
        public string Source { get; private set; }

        /// <summary>Whether Source holds intraday data (true) or daily bars (false).</summary>
        public bool IsIntraday { get; private set; }

        public void SetChartTypes(ChartType chartType) => ChartType = chartType;

        public void SetSource(string json, bool isIntraday)
        {
            Source = json;
            IsIntraday = isIntraday;
        }
    }
}
