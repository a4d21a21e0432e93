/*
 * Shows the detail of one message. OnNavigatingTo copies the passed IC_O_52R_Msg into Type, Name
 * and Date, then awaits Request59 to fetch the detail text. Request59 cuts an optional link block,
 * marked by "*{" and "}*", out of that text and parses it into Url and BtnTitle. It then appends
 * the remaining text to Content as one white Span. On appearing, SwitchContent turns Type into a
 * logo image name, and UrlCommand does nothing until a link block has supplied Url.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Utility;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_12_2_5_ViewModel : Page_Base_ViewModel , INavigatingAware
    {
        #region Properties
        string _url = "";
        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }                
        string _type = "";
        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }   
        string _name = "";
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        string _date = "";
        public string Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }
        /// <summary>
        /// This is the default button text. Request59 replaces it with the block's title, and that
        /// title falls back to the same text when the block has no title key.
        /// </summary>
        string _btnTitle = "由此去";
        public string BtnTitle
        {
            get { return _btnTitle; }
            set { SetProperty(ref _btnTitle, value); }
        }        
        ImageSource _logo = "";
        public ImageSource Logo
        {
            get { return _logo; }
            set { SetProperty(ref _logo, value); }
        }          
        FormattedString _content = new FormattedString();
        public FormattedString Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        } 
        public ICommand UrlCommand { get; private set; }
        #endregion
        #region Constructor
        public Page_12_2_5_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "訊息列表";
            AppearingCommand = new DelegateCommand(() =>
            {
                // OnNavigatingTo sets Type. While Type is still empty, no case in SwitchContent
                // matches, so Logo keeps its value.
                SwitchContent(Type);
            });
            UrlCommand = new DelegateCommand(() =>
            {
                if (!string.IsNullOrEmpty(Url))
                {
                    DataCentre.GetInstance().Device.OpenUrl(Url);
                }
            });
        }

        /// <summary>
        /// The JSON inside the link block is read into this shape through the keys url and title. A
        /// missing title keeps the initializer's default.
        /// </summary>
        public class ContentDetailUrl
        {
            public string url { get; set; }
            public string title { get; set; } = "由此去";
        }

        /// <summary>
        /// NavigatingAware
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Data"))
            {
                // The hard cast requires the "Data" value to be an IC_O_52R_Msg. A null value
                // passes the cast and is then skipped by the check below.
                var _data = (IC_O_52R_Msg)parameters["Data"];
                if (_data != null)
                {
                    Type = _data.itemId;
                    Name = _data.content;
                    Date = _data.date;
                    await Request59(_data.itemId, _data.id);
                }
            }
        }

        /// <summary>
        /// Maps the codes L01 to L04 to image names. A string converts implicitly to an
        /// ImageSource, and any other code leaves Logo unchanged.
        /// </summary>
        void SwitchContent(string type)
        {
            switch (type)
            {
                case "L01":
                    Logo = "icon_life_birth_c";
                    break;
                case "L02":
                    Logo = "icon_life_health_c";
                    break;
                case "L03":
                    Logo = "icon_life_tour_c";
                    break;
                case "L04":
                    Logo = "icon_life_safe_c";
                    break;
            }
        }

        /// <summary>
        /// When VerifyResponse rejects the response, this returns false and changes nothing.
        /// Otherwise it returns true after adding the text. Content is appended to, not replaced,
        /// so a second call shows the text twice.
        /// </summary>
        public async Task<bool> Request59(string itemid, string id)
        {
            var _response =await ApiCentre.GetInstance().Request59(itemid, id);
            if (await VerifyResponse(_response, true))
            {
                string text = _response.detailContent;
                string linkJson = "";
                // Both searches take the first occurrence. A "}*" placed before the first "*{"
                // therefore fails the check below, and the whole text is shown with its markers.
                var startIndex = text.IndexOf("*{");
                var endIndex = text.IndexOf("}*");
                // The first "*{" and the first "}*" are used, a block at the very start included.
                if (startIndex >= 0 && endIndex > 0 && endIndex > startIndex)
                {
                    // Only the text between the markers is kept. For "ab*{"url":"u"}*cd",
                    // startIndex is 2 and linkJson starts at index 4, without the braces.
                    linkJson = text.Substring(startIndex + 2, endIndex - (startIndex + 2));

                    // Cuts the block and both markers out of the shown text. For
                    // "ab*{"url":"u"}*cd", endIndex is 13, so "ab" joins the text from index 15,
                    // "cd", giving "abcd".
                    text = text.Substring(0, startIndex) + text.Substring((endIndex + 2), text.Length - (endIndex + 2));
                    
                    // Invalid JSON lands in the catch and leaves Url and BtnTitle as they were.
                    // The text above has already lost the block by then.
                    try
                    {
                        // The braces are put back here because linkJson holds only the inside of
                        // the block.
                        var newUrl = JsonConvert.DeserializeObject<ContentDetailUrl>("{" + linkJson + "}");
                        this.Url = newUrl.url;
                        BtnTitle = newUrl.title;
                    }
                    catch (Exception)
                    {
                    }
                }
                // The font size comes from the application resource "fontSizeMedium", which the
                // cast requires to be a double.
                this.Content.Spans.Add(new Span() { FontSize = (double)Application.Current.Resources["fontSizeMedium"], Text = text, TextColor = Color.White });
                return true;
            }
            return false;
        }
        #endregion
    }
}
