// Stand-in for Prism.Core's Prism.Mvvm.BindableBase (Prism is not served here): the property-change
// base of the app's models and view models, written from the app's calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>Forward or back, as GetNavigationMode reports it (nested here so that it wins over
        /// Xamarin.Essentials.NavigationMode in files that import both).</summary>
        public enum NavigationMode { Back, New }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Sets the field and notifies only when the value changed.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
