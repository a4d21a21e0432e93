/*
 * Display models for the app's main screen: a market-index card, blocks of function tiles, and a
 * descriptor for launching other apps. IndexObject and MainFunctionObject hold plain
 * auto-properties, so changing them after binding raises no change notification even though they
 * derive from BindableBase. Only MainFunctuinBlock.MainFunctionObjs goes through SetProperty, so
 * replacing that collection does notify. Each tile can carry an AppLinkData, whose PackageID and
 * LinkSchema pick per-platform values from its AppLinkType through Device.OnPlatform.
 */
using PelbeNia.Models;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// Every property is preset with fixed display text, so a bound view shows this content until
    /// the values are replaced.
    /// </summary>
    public class IndexObject : BindableBase
    {
        public string title { get; set; } = "加權指數";

        public string index { get; set; } = "1010.95";

        public string quote { get; set; } = "▼ -6.54(-0.06%)";

        public string doller { get; set; } = "920.14億";

        public string hightest { get; set; } = "183";

        public string lowest { get; set; } = "177";

        public string estimate { get; set; } = "180";

        public string start { get; set; } = "181";

        public string updateTime { get; set; } = "更新時間12/02 15:30";

    }
    /// <summary>
    /// Groups tiles into one block; the bound view refreshes when the whole collection is swapped,
    /// and sees adds or removes through the ObservableCollection.
    /// </summary>
    public class MainFunctuinBlock : BindableBase
    {
        ObservableCollection<MainFunctionObject> _mainFunctionObjs;
        public ObservableCollection<MainFunctionObject> MainFunctionObjs
        {
            get => _mainFunctionObjs;
            set => SetProperty(ref _mainFunctionObjs, value);
        }
    }
    public class MainFunctionObject : BindableBase
    {
        public AppLinkData AppLinkInfo { get; set; }

        public string title { get; set; } = "";

        public string icon { get; set; } = "";

        public string page { get; set; } = "";

        public string content { get; set; } = "";

        public double scale { get; set; } = 1;

        /// <summary>
        /// Keeps long titles within the width of a five-character title by scaling the micro font
        /// size by 5 / length; a 10-character title gets half of fontSizeMicro, while null, empty
        /// or titles of up to five characters get the full size.
        /// </summary>
        public double titleFontSize
        {
            get
            {
                if (string.IsNullOrEmpty(title) || title.Length <= 5)
                    return (double)Application.Current.Resources["fontSizeMicro"];
                else
                    return ((double)Application.Current.Resources["fontSizeMicro"]) * 5 / title.Length;
            }
        }


    }

    /// <summary>
    /// Device.OnPlatform returns its first argument on iOS, its second on Android and its third on
    /// Windows Phone.
    /// </summary>
    public class AppLinkData
    {
        public AppLinkEnum AppLinkType { get; set; }
        public enum AppLinkEnum
        {
            None,
            Goodi,
            FinanceCap,
            Capitalmobiwizard,
            Miberen
        }



        /// <summary>
        /// Miberen has no case here, so it falls to default and yields an empty string on every
        /// platform, as None does.
        /// </summary>
        public string PackageID
        {
            get
            {
                switch (AppLinkType)
                {
                    case AppLinkEnum.Goodi:
                        return Device.OnPlatform("APP_STORE_ID_GOODI", "com.example.goodi", "");
                    case AppLinkEnum.FinanceCap:
                        return Device.OnPlatform("APP_STORE_ID_FINANCE", "com.example.finance", "");
                    case AppLinkEnum.Capitalmobiwizard:
                        return Device.OnPlatform("APP_STORE_ID_MOBIWIZARD", "com.example.mobiwizard", "");
                    case AppLinkEnum.None:
                        return Device.OnPlatform("", "", "");
                    default:
                        return "";
                }
            }
        }


        public string LinkSchema
        {

            get
            {
                switch (AppLinkType)
                {
                    case AppLinkEnum.Goodi:
                        return Device.OnPlatform("examplegoodi://", "examplegoodi://", "");
                    case AppLinkEnum.FinanceCap:
                        // FinanceCap has a scheme only on iOS; on Android this property returns an
                        // empty string.
                        return Device.OnPlatform("touchstockcap.ios://", "", "");
                    case AppLinkEnum.Capitalmobiwizard:
                        return Device.OnPlatform("iMobileWizard://", "imobilewizard://", "");
                    case AppLinkEnum.None:
                        return Device.OnPlatform("", "", "");
                    default:
                        return "";
                }
            }
        }

    }

}
