/*
 * Bindable tab model with a title, an underline flag and two title colors, one for the idle state
 * and one for the chosen state. Prism's SetProperty raises the change notifications. A static
 * ActiveObject tracks the tab activated last. Activate first deactivates that tab, then shows this
 * tab's chosen color and bottom line. Deactivate restores the fixed color and hides the line.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    public partial class TabObject : BindableBase, ITabBase<TabObject>
    {
        private string _title;
        private bool _widthVisible;
        private bool _bottomLineVisible;
        private string _ImageBase64;
        private Color _titleColor, _fixTitleColor, _chooseTitleColor, _BorderColor;

        public string Title
        {
            get => _title;

            set => SetProperty(ref _title, value);
        }

        public bool WidthVisible
        {
            get => _widthVisible;

            set => SetProperty(ref _widthVisible, value);
        }

        public Color TitleColor
        {
            get => _titleColor;

            set => SetProperty(ref _titleColor, value);
        }

        public bool BottomLineVisible
        {
            get => _bottomLineVisible;

            set => SetProperty(ref _bottomLineVisible, value);
        }

        /// <summary>
        /// Setting this writes TitleColor and raises its notification. It also stores the idle
        /// color that Deactivate later restores. No notification is raised for SetFixTitleColor
        /// itself.
        /// </summary>
        public Color SetFixTitleColor
        {
            get => _fixTitleColor;

            set
            {
                SetProperty(ref _titleColor, value, nameof(TitleColor));
                _fixTitleColor = value;
            }
        }

        public Color SetChooseTitleColor
        {
            get => _chooseTitleColor;

            // This value is only stored and read by Activate, so changing it does not restyle a
            // tab that is already active.
            set => SetProperty(ref _chooseTitleColor, value);
        }

        public Color BorderColor
        {
            get => _BorderColor;

            set => SetProperty(ref _BorderColor, value);
        }

        public string ImageBase64
        {
            get => _ImageBase64;

            set => SetProperty(ref _ImageBase64, value);
        }

        /// <summary>
        /// Tag and Index are plain auto-properties and raise no change notification.
        /// </summary>
        public object Tag { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Shared by every TabObject. Deactivate leaves it pointing at the last activated tab.
        /// </summary>
        public static TabObject ActiveObject;

        public TabObject()
        {
            _title = "";
            // Defaults are a gray idle title and a white chosen title, with the width visible and
            // the bottom line hidden.
            _widthVisible = true;
            _titleColor = Color.Gray;
            _fixTitleColor = Color.Gray;
            _chooseTitleColor = Color.White;
            _BorderColor = Color.White;
            _ImageBase64 = string.Empty;
        }

        public void Activate()
        {
            if (ActiveObject != null)
            {
                ActiveObject.Deactivate();
            }

            TitleColor = _chooseTitleColor;
            BottomLineVisible = true;

            ActiveObject = this;
        }

        public void Deactivate()
        {
            TitleColor = _fixTitleColor;
            BottomLineVisible = false;
        }
    }
}
