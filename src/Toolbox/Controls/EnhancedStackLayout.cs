/*
 * A StackLayout whose children are managed by an ItemsSourceFollower, one view per item built from
 * ItemTemplate. Setting ItemsSource hands the new sequence to Follow, and setting ItemTemplate
 * calls Rebuild.
 */
using System.Collections;
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A StackLayout that lays out one child per item of ItemsSource from ItemTemplate.
    /// </summary>
    public class EnhancedStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(EnhancedStackLayout), null, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedStackLayout)bindable)._follower.Follow((IEnumerable)newValue));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(EnhancedStackLayout), null, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedStackLayout)bindable)._follower.Rebuild());
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        readonly ItemsSourceFollower _follower;

        public EnhancedStackLayout()
        {
            // The follower works directly on this layout's own Children collection. Its factory
            // reads ItemTemplate at creation time and ignores the item index.
            _follower = new ItemsSourceFollower(Children, (item, index) => ItemsSourceFollower.CreateView(ItemTemplate, item));
        }
    }
}
