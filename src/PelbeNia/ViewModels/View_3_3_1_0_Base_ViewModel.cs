/*
 * Base for the stock page's tab view models. It tracks one load cycle in RequestType (NONE, then
 * LOADING, then LOADED) alongside the spinner flag IsRunning. It also exposes Active, whose setter
 * runs the Activate or Deactivate hook that subclasses override. The page flips Active on tab
 * changes and calls ShowLoad when a tab is chosen, and HideLoad ends the cycle.
 */
using PelbeNia.Models;
using PelbeNia.Toolbox.Interface;
using System.Threading.Tasks;

namespace PelbeNia.ViewModels
{
    public class View_3_3_1_0_Base_ViewModel : Page_Base_ViewModel
    {
        public enum ERequestType : int
        {
            NONE = 0,

            LOADING,

            LOADED
        }

        private ERequestType _requestType;

        /// <summary>
        /// The setter raises no change notification, and ShowLoad and HideLoad write the field
        /// directly.
        /// </summary>
        public ERequestType RequestType
        {
            get
            {
                return _requestType;
            }
            set
            {
                _requestType = value;
            }
        }

        private bool _active;

        public bool Active
        {
            get
            {
                return _active;
            }
            // Runs a hook on every assignment, even when the value is unchanged, and raises no
            // property change.
            set
            {
                _active = value;

                if(_active)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        private bool _isRunning;

        public bool IsRunning
        {
            get => _isRunning;
            set => SetProperty(ref _isRunning, value);
        }

        public View_3_3_1_0_Base_ViewModel()
        {

        }

        protected virtual void Activate()
        {
            
        }

        protected virtual void Deactivate()
        {

        }

        /// <summary>
        /// From NONE or LOADING it sets LOADING, shows the spinner and returns true. Once LOADED it
        /// returns false and leaves IsRunning untouched. It contains no await, so it completes
        /// synchronously.
        /// </summary>
        public async Task<bool> ShowLoad()
        {

            if (_requestType != ERequestType.LOADED)
            {
                _requestType = ERequestType.LOADING;
                IsRunning = true;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Only LOADING advances to LOADED. IsRunning is cleared and true returned only when Active
        /// is also true; otherwise it returns false even though the state has advanced.
        /// </summary>
        public async Task<bool> HideLoad()
        {
            if (_requestType == ERequestType.LOADING)
            {
                _requestType = ERequestType.LOADED;
                if (Active)
                {
                    IsRunning = false;
                    return true;
                }
            }
            return false;
        }
    }
}
