using PelbeNia.Models;
using PelbeNia.Models.StockData;
using PelbeNia.Models.UserData;
using PelbeNia.Services;
using PelbeNia.ViewModels;
using PelbeNia.ViewModels.ConditionSetting;
using PelbeNia.ViewModels.ConditionList;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Utility.Model;
using PelbeNia.ViewModels.FavoriteList;
using Xamarin.Forms.Shapes;
using PelbeNia.ViewModels.Parameter;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_7_2_3 : BasePage
    {
    }
}
