/*
 * A button whose text follows IsCollected, showing "已收藏" when true and "收藏" when false.
 * BindingContextID only stores an item id for bindings or handlers to read.
 */
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// A button that shows whether the item with BindingContextID is in the member's collection.
    /// </summary>
    public class CollectingButton : Button
    {
        public static readonly BindableProperty BindingContextIDProperty = BindableProperty.Create("BindingContextID", typeof(string), typeof(CollectingButton), null);
        public string BindingContextID
        {
            get { return (string)GetValue(BindingContextIDProperty); }
            set { SetValue(BindingContextIDProperty, value); }
        }

        /// <summary>
        /// The change callback runs only when the value actually changes. Because the default false
        /// never triggers it, the constructor sets the matching "收藏" text itself.
        /// </summary>
        public static readonly BindableProperty IsCollectedProperty = BindableProperty.Create("IsCollected", typeof(bool), typeof(CollectingButton), false, propertyChanged: (bindable, oldValue, newValue) => ((CollectingButton)bindable).Text = (bool)newValue ? "已收藏" : "收藏");
        public bool IsCollected
        {
            get { return (bool)GetValue(IsCollectedProperty); }
            set { SetValue(IsCollectedProperty, value); }
        }

        public CollectingButton()
        {
            Text = "收藏";
        }
    }
}
