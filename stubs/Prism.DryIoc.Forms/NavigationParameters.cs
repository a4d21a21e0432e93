// Stand-in for Prism.Forms' Prism.Navigation.NavigationParameters (Prism is not served here): the
// key/value bag handed from page to page, written from the app's calls.
using System.Collections;
using System.Collections.Generic;
using static Prism.Mvvm.BindableBase;

namespace Prism.Navigation
{
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>Back when the page is revealed by GoBackAsync, else New.</summary>
        internal NavigationMode Mode { get; set; } = NavigationMode.New;

        public object this[string key] => _values.TryGetValue(key, out var value) ? value : null;

        public void Add(string key, object value) => _values[key] = value;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public bool TryGetValue<T>(string key, out T value)
        {
            if (_values.TryGetValue(key, out var found) && found is T typed)
            {
                value = typed;
                return true;
            }
            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class NavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this NavigationParameters parameters) => parameters.Mode;
    }
}
