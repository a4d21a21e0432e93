/*
 * Models a reply with selectable items and messages. itemList entries act as tabs whose colours
 * follow their hex color string. msgList entries carry message text plus attached stocks. Only one
 * item is shown as active at a time, tracked through the shared static ActiveObject, which
 * Activate replaces.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Xamarin.Forms;

namespace PelbeNia.Models
{
    public class IC_O_52 : IC_O_00
    {
        public string categoryId {get;set;}
        public string itemId {get;set;}
    }

    public class IC_O_52R : IC_O_00R
    {
        public override string result { get; set; } = "";
        public override string message { get; set; } = "";
        public List<IC_O_52R_Item> itemList { get; set;} = new List<IC_O_52R_Item>();
        public List<IC_O_52R_Msg> msgList { get; set; } = new List<IC_O_52R_Msg>();
    }
    #region STEP1

    public partial class IC_O_52R_Item : BindableBase, ITabBase<IC_O_52R_Item>{
        private string _title;
        private int _index;
        private string _color;

        /// <summary>
        /// Shared across all instances. Activate reads it to turn off the previously active item,
        /// and Deactivate never clears it.
        /// </summary>
        public static IC_O_52R_Item ActiveObject;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Index { get; set; }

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
        /// Deactivates the previous active item first, then shows this one with white text on its
        /// own colour. Activating the item that is already active turns it off and back on. It
        /// reads color, so color must be set before activation.
        /// </summary>
        public void Activate()
        {
            ActiveObject?.Deactivate();
            TitleColor = Color.White;
            BackgroundColor = Color.FromHex(color);
            ActiveObject = this;
        }

        /// <summary>
        /// Restores the idle look: text in the item's colour on a transparent background.
        /// </summary>
        public void Deactivate()
        {
            TitleColor = Color.FromHex(color) ;
            BackgroundColor = Color.Transparent;
        }

        public string itemId { get; set; }
        public string itemName { get; set; }
        public string itemImage { get; set; }

        /// <summary>
        /// Setting the colour also recolours the title through its property, which raises a
        /// notification. The border backing field is written directly, so no BorderColor
        /// notification is raised here.
        /// </summary>
        public string color
        {
            get => _color;
            set
            {
                SetProperty(ref _color, value);
                TitleColor = Color.FromHex(value);
                _borderColor = Color.FromHex(value);
            }
        }
    }
    

    #endregion

    #region STEP2

    public class IC_O_52R_Msg : BindableBase
    {
        public string itemId { get; set; } = "";
        public string itemName { get; set; } = "";
        public string itemImage { get; set; } = "";
        public string id { get; set; } = "";
        public string title { get; set; } = "";
        public string content { get; set; } = "";
        public string date { get; set; } = "";
        public string color { get; set; } = "#FFFFFF";

        //掛載股票
        public List<IC_O_52R_Data> dataList { get; set; } = new List<IC_O_52R_Data>();

        /// <summary>
        /// Text of the first attached stock, or an empty string when there are none.
        /// </summary>
        public string dataListFirstStock => dataList.Any() ? dataList.FirstOrDefault().stock : "";

        /// <summary>
        /// The attached stocks after the first, at most four; with seven entries it returns those
        /// at positions 1 through 4.
        /// </summary>
        public List<IC_O_52R_Data> dataListExpand => dataList.Where((f, ixd) =>
            ixd != 0).Take(4).ToList();

        /// <summary>
        /// Starts as a fixed icon name; setting it notifies bound views.
        /// </summary>
        private string _ReadedImage = "icon_eye_red";

        public string ReadedImage
        {
            get => _ReadedImage;
            set => SetProperty(ref _ReadedImage, value);
        }
    }

    public class IC_O_52R_Data
    {
        public string id { get; set; } = "";

        public string name { get; set; } = "";

        /// <summary>
        /// Joins id and name with a space on each side, so id "1234" and name "ABC" give " 1234ABC
        /// ".
        /// </summary>
        public string stock => $" {id}{name} ";
    }

    #endregion
}
