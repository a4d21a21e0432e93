// Stand-in for Syncfusion's chart (Syncfusion.SfChart.XForms is not served here), written from the
// app's calls: a plain Xamarin.Forms view that holds its series, axes and behaviours and passes its
// BindingContext on to the series and axes, so their bindings resolve. It draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Each enum holds only the member the app names; Syncfusion's own enums have more, such as the
    /// other interval types.
    /// </summary>
    public enum DateTimeIntervalType { Seconds }

    public enum AxisElementPosition { Inside, Outside }

    public enum ChartLabelAlignment { Start }

    public enum ChartColorPalette { TomotoSpectrum }

    public class ChartTrackballCreatedEventArgs : EventArgs
    {
        /// <summary>Index of the touched point in the series' items.</summary>
        public int TrackballIndex { get; internal set; }
    }

    public class SfChart : View
    {
        private ChartAxis primaryAxis, secondaryAxis;

        public SfChart()
        {
            Series.CollectionChanged += (s, e) => PassBindingContext();
        }

        public List<ChartTrackballBehavior> ChartBehaviors { get; } = new List<ChartTrackballBehavior>();
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
        public ChartAxis PrimaryAxis { get => primaryAxis; set { primaryAxis = value; PassBindingContext(); } }
        public ChartAxis SecondaryAxis { get => secondaryAxis; set { secondaryAxis = value; PassBindingContext(); } }

        /// <summary>
        /// Never raised in this stub, so handlers of it never run here; Syncfusion's chart raises
        /// it when the trackball appears on touch.
        /// </summary>
        public event EventHandler<ChartTrackballCreatedEventArgs> TrackballCreated;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PassBindingContext();
        }

        private void PassBindingContext()
        {
            foreach (var part in Series.Cast<BindableObject>().Concat(new BindableObject[] { primaryAxis, secondaryAxis }))
                if (part != null)
                    SetInheritedBindingContext(part, BindingContext);
        }
    }

    public class ChartTrackballBehavior
    {
        public bool ShowLabel { get; set; }
        public bool ShowLine { get; set; }
        public ChartLineStyle LineStyle { get; set; }
    }

    public class ChartLineStyle
    {
        public Color StrokeColor { get; set; }
    }

    public abstract class ChartAxis : BindableObject
    {
        public bool IsVisible { get; set; } = true;
        public bool ShowMajorGridLines { get; set; }
        public ChartAxisLabelStyle LabelStyle { get; set; }
    }

    public class DateTimeCategoryAxis : ChartAxis
    {
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool ShowTrackballInfo { get; set; }
        public ChartTrackballAxisLabelStyle TrackballLabelStyle { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(NumericalAxis), double.NaN);
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(NumericalAxis), double.NaN);
        public static readonly BindableProperty IntervalProperty = BindableProperty.Create(nameof(Interval), typeof(double), typeof(NumericalAxis), double.NaN);

        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Interval { get => (double)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }
        public bool OpposedPosition { get; set; }
        public bool ShowMinorGridLines { get; set; }
        public AxisElementPosition TickPosition { get; set; }
        public ChartAxisTickStyle MajorTickStyle { get; set; }
    }

    public class ChartAxisTickStyle
    {
        public double TickSize { get; set; }
        public double StrokeWidth { get; set; }
        public Color StrokeColor { get; set; }
    }

    public class ChartAxisLabelStyle
    {
        public Color TextColor { get; set; }
        public AxisElementPosition LabelsPosition { get; set; }
        public string LabelFormat { get; set; }
    }

    public class ChartTrackballAxisLabelStyle
    {
        public ChartLabelAlignment AxisLabelAlignment { get; set; }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get; set; }
        public bool ShowTrackballInfo { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>A series of one y value per point.</summary>
    public abstract class XyDataSeries : ChartSeries
    {
        public string YBindingPath { get; set; }
    }

    public class FastLineSeries : XyDataSeries
    {
        public double StrokeWidth { get; set; }
    }

    public class ColumnSeries : XyDataSeries { }

    public class RangeAreaSeries : ChartSeries
    {
        public string High { get; set; }
        public string Low { get; set; }
        public ChartColorModel ColorModel { get; set; }
    }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }
        public List<ChartGradientColor> CustomGradientColors { get; } = new List<ChartGradientColor>();
    }

    public class ChartGradientColor
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public List<ChartGradientStop> GradientStops { get; } = new List<ChartGradientStop>();
    }

    public class ChartGradientStop
    {
        public float Offset { get; set; }
        public Color Color { get; set; }
    }
}
