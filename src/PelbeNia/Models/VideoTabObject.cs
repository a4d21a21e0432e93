/*
 * Bindable tab model for video categories, carrying an id, a category id and a title, and
 * notifying through Prism's SetProperty. Its colors come from the application resource keyed
 * colorSkyBlue. A static ActiveObject holds the last activated tab. Activate deactivates that tab
 * and sets this one to black text on a sky blue background, and Deactivate swaps the two colors
 * back. The constructor, Activate and Deactivate all look up that resource by key and cast it to
 * Color, so it must be present first.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    public partial class VideoTabObject : BindableBase, ITabBase<VideoTabObject>
    {
        private int _index;
        private string _id;
        private string _categoryId;
        private string _title;
        private Color _titleColor, _borderColor, _backgroundColor;

        public int Index
        {
            get => _index;

            set => SetProperty(ref _index, value);
        }

        public string Id
        {
            get => _id;

            set => SetProperty(ref _id, value);
        }

        public string CategoryId
        {
            get => _categoryId;

            set => SetProperty(ref _categoryId, value);
        }

        public string Title
        {
            get => _title;

            set => SetProperty(ref _title, value);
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
        /// Shared by every VideoTabObject and never reset by Deactivate.
        /// </summary>
        public static VideoTabObject ActiveObject;

        public VideoTabObject()
        {
            _id = "";
            _categoryId = "";
            _title = "";
            // If the key is missing or holds a value that is not a Color, construction throws
            // here.
            _titleColor = (Color)Application.Current.Resources["colorSkyBlue"];
            _borderColor = (Color)Application.Current.Resources["colorSkyBlue"];
            // The initial colors match what Deactivate sets, so a new tab starts out looking
            // inactive.
            _backgroundColor = Color.Black;
        }

        public void Activate()
        {
            if (ActiveObject != null)
            {
                ActiveObject.Deactivate();
            }

            TitleColor = Color.Black;
            BackgroundColor = (Color)Application.Current.Resources["colorSkyBlue"];

            ActiveObject = this;
        }

        public void Deactivate()
        {
            TitleColor = (Color)Application.Current.Resources["colorSkyBlue"];
            BackgroundColor = Color.Black;
        }
    }
}
