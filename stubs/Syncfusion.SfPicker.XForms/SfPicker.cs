// Stand-in for Syncfusion's picker (Syncfusion.SfPicker.XForms is not served here), written from the
// app's calls: a plain Xamarin.Forms view that keeps its columns and selection and raises
// SelectionChanged when the selection changes. It draws nothing.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : View
    {
        /// <summary>
        /// The old and new selection. Nested here so that it wins over Xamarin.Forms'
        /// SelectionChangedEventArgs in files that import both namespaces.
        /// </summary>
        public class SelectionChangedEventArgs : EventArgs
        {
            internal SelectionChangedEventArgs(object oldValue, object newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }

            public object OldValue { get; }
            public object NewValue { get; }
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker),
            propertyChanged: (b, o, n) => ((SfPicker)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs(o, n)));

        public string HeaderText { get; set; }
        /// <summary>The columns, one collection of values each.</summary>
        public object ItemsSource { get; set; }
        public object ColumnHeaderText { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowColumnHeader { get; set; }
        public bool ShowFooter { get; set; }
        /// <summary>One value per column.</summary>
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
