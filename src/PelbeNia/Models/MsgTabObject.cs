/*
 * Bindable tab model for a message strip whose properties raise change notifications through
 * Prism's SetProperty, so bound views refresh. A static ActiveObject remembers the most recently
 * activated instance. Activate restyles that previous tab as inactive before giving this one the
 * active look, so switching tabs needs only one call on the new tab.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    public partial class MsgTabObject : BindableBase, ITabBase<MsgTabObject>
    {
        private int _index;
        private string _title;
        private string _itemId;
        private StreamableImageSource _itemImage;
        private Color _titleColor, _borderColor, _backgroundColor;

        public int Index
        {
            get => _index;

            set => SetProperty(ref _index, value);
        }

        public string Title
        {
            get => _title;

            set => SetProperty(ref _title, value);
        }

        public string ItemId
        {
            get => _itemId;

            set => SetProperty(ref _itemId, value);
        }

        public StreamableImageSource ItemImage
        {
            get => _itemImage;

            set => SetProperty(ref _itemImage, value);
        }

        public Color TitleColor
        {
            get => _titleColor;

            set => SetProperty(ref _titleColor, value);
        }

        public Color BorderColor
        {
            get => _borderColor;

            set => SetProperty(ref _borderColor, value);
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;

            set => SetProperty(ref _backgroundColor, value);
        }

        /// <summary>
        /// Shared by every MsgTabObject; it is null until the first Activate, and Deactivate does
        /// not clear it.
        /// </summary>
        public static MsgTabObject ActiveObject;

        /// <summary>
        /// Starts with white title and border on a transparent background, which is the same look
        /// Deactivate gives while the border stays white.
        /// </summary>
        public MsgTabObject()
        {
            _title = "";
            _itemId = "";
            _itemImage = new StreamableImageSource();
            _titleColor = Color.White;
            _borderColor = Color.White;
            _backgroundColor = Color.Transparent;
        }

        public void Activate()
        {
            // If this instance is already active, it is deactivated and then restyled as active,
            // so the call always ends in the active look.
            if (ActiveObject != null)
            {
                ActiveObject.Deactivate();
            }

            TitleColor = Color.White;
            // The active look fills the background with the current border color behind white
            // text.
            BackgroundColor = BorderColor;

            ActiveObject = this;
        }

        public void Deactivate()
        {
            // The inactive look inverts that: the text takes the border color over a transparent
            // background.
            TitleColor = BorderColor;
            BackgroundColor = Color.Transparent;
        }
    }
}
