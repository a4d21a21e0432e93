/*
 * A ScrollView that lists items through an ItemsSourceFollower working on the children of its
 * inner StackLayout. Setting ItemsSource hands the new sequence to Follow. Setting ItemTemplate
 * calls Rebuild, which makes views through CreateView with the template that is current at that
 * moment.
 */
using System.Collections;
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A ScrollView whose content is a stack of one view per item of ItemsSource, made from
    /// ItemTemplate.
    /// </summary>
    public class EnhancedScrollView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(EnhancedScrollView), null, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedScrollView)bindable)._follower.Follow((IEnumerable)newValue));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(EnhancedScrollView), null, propertyChanged: (bindable, oldValue, newValue) => ((EnhancedScrollView)bindable)._follower.Rebuild());
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        readonly ItemsSourceFollower _follower;

        public EnhancedScrollView()
        {
            var stack = new StackLayout();
            Content = stack;
            // The factory reads ItemTemplate each time it builds a view instead of capturing it
            // here, so views built after a template change use the new template. The item index is
            // ignored.
            _follower = new ItemsSourceFollower(stack.Children, (item, index) => ItemsSourceFollower.CreateView(ItemTemplate, item));
        }
    }
}
