using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Toolbox.Controls
{
    /// <summary>
    /// Keeps a list of children to one view per item of an ItemsSource. The children are rebuilt
    /// when the source is replaced, and again on every change of an ObservableCollection source.
    /// </summary>
    internal sealed class ItemsSourceFollower
    {
        readonly IList<View> _children;
        readonly Func<object, int, View> _createView;
        IEnumerable _source;

        public ItemsSourceFollower(IList<View> children, Func<object, int, View> createView)
        {
            _children = children;
            _createView = createView;
        }

        public void Follow(IEnumerable source)
        {
            if (_source is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= OnCollectionChanged;
            }
            _source = source;
            if (_source is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += OnCollectionChanged;
            }
            Rebuild();
        }

        /// <summary>
        /// A null view from the factory (no template yet) leaves that item out.
        /// </summary>
        public void Rebuild()
        {
            _children.Clear();
            if (_source == null)
            {
                return;
            }

            int index = 0;
            foreach (var item in _source)
            {
                var view = _createView(item, index++);
                if (view != null)
                {
                    _children.Add(view);
                }
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        /// <summary>
        /// The XAML templates have a ViewCell at their root, the ones built in code a View. The item
        /// becomes the view's BindingContext.
        /// </summary>
        public static View CreateView(DataTemplate template, object item)
        {
            if (template == null)
            {
                return null;
            }

            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : (View)content;
            view.BindingContext = item;
            return view;
        }
    }
}
