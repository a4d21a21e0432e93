using Prism.Mvvm;

namespace PelbeNia.Models
{
    /// <summary>
    /// A video as the video lists show it. link is the YouTube embed address
    /// ("https://www.youtube.com/embed/{id}").
    /// </summary>
    public class IC_O_VideoData : BindableBase
    {
        public string title { get; set; } = "";
        public string date { get; set; } = "";
        public string categoryName { get; set; } = "";
        public string link { get; set; } = "";
        //是否顯示此影片
        public bool isVisible { get; set; }
        //影片遮罩
        public bool videoMaskVisible { get; set; }

        /// <summary>
        /// The video's YouTube thumbnail, from the id at the end of link; no link gives "".
        /// </summary>
        public string thumbImage => string.IsNullOrEmpty(link) ? "" : $"https://img.youtube.com/vi/{link.Substring(link.LastIndexOf('/') + 1)}/hqdefault.jpg";
    }
}
