// Stand-in for Syncfusion's data source types (Syncfusion.DataSource, shipped with
// Syncfusion.SfListView.XForms, is not served here), written from the app's calls: the items a list
// view shows, in its order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        /// <summary>Always the same object; its contents follow the list's items.</summary>
        public DisplayItems DisplayItems { get; } = new DisplayItems();

        internal void Reset(IEnumerable source)
        {
            DisplayItems.items.Clear();
            if (source != null)
                DisplayItems.items.AddRange(source.Cast<object>());
        }
    }

    public class DisplayItems
    {
        internal readonly List<object> items = new List<object>();

        public int Count => items.Count;

        public object this[int index] => items[index];
    }
}

namespace Syncfusion.DataSource.Extensions
{
    /// <summary>A group header among the display items; its Key is the value the group shares.</summary>
    public class GroupResult
    {
        public object Key { get; internal set; }
    }
}
