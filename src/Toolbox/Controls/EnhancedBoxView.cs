/*
 * Fills and rounds a BoxView from bindable properties. FillColor is copied into the inherited
 * Color whenever it changes. The corner radius is recomputed whenever Radius or AbsoluteRadius
 * changes and after every size allocation, because the percentage form depends on Width and
 * Height. StrokeColor and LineWidth are only stored; nothing in this class draws them.
 */
using System;
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A BoxView filled with FillColor and rounded by AbsoluteRadius (device units) or, when that is
    /// 0, by Radius as a percentage of the shorter side, so 50 rounds the ends fully. StrokeColor and
    /// LineWidth describe the border.
    /// </summary>
    public class EnhancedBoxView : BoxView
    {
        /// <summary>
        /// Only changes to FillColor reach Color, so setting Color directly leaves FillColor
        /// unchanged and the two can then differ.
        /// </summary>
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create("FillColor", typeof(Color), typeof(EnhancedBoxView), Color.Default, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedBoxView)bindable).Color = (Color)newValue);
        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create("StrokeColor", typeof(Color), typeof(EnhancedBoxView), Color.Default);
        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public static readonly BindableProperty LineWidthProperty = BindableProperty.Create("LineWidth", typeof(double), typeof(EnhancedBoxView), 0d);
        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        public static readonly BindableProperty RadiusProperty = BindableProperty.Create("Radius", typeof(double), typeof(EnhancedBoxView), 0d, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedBoxView)bindable).UpdateCornerRadius());
        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        /// <summary>
        /// Any value above 0 overrides Radius entirely; 0 or a negative value falls back to the
        /// percentage form.
        /// </summary>
        public static readonly BindableProperty AbsoluteRadiusProperty = BindableProperty.Create("AbsoluteRadius", typeof(double), typeof(EnhancedBoxView), 0d, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedBoxView)bindable).UpdateCornerRadius());
        public double AbsoluteRadius
        {
            get { return (double)GetValue(AbsoluteRadiusProperty); }
            set { SetValue(AbsoluteRadiusProperty, value); }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // This runs after the base layout so that a percentage radius follows the new size.
            UpdateCornerRadius();
        }

        /// <summary>
        /// Before the first layout the size is -1, which gives no rounding.
        /// </summary>
        void UpdateCornerRadius()
        {
            // Example: at 200×40 with Radius 50, the radius is min(200, 40) × 50 / 100 = 20, which
            // rounds the ends fully. With AbsoluteRadius 8 the radius is 8 at any size. A negative
            // size clamps to 0.
            CornerRadius = AbsoluteRadius > 0 ? AbsoluteRadius : Math.Max(0, Math.Min(Width, Height)) * Radius / 100;
        }
    }
}
