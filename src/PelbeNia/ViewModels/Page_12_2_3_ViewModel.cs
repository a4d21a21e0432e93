/*
 * Reuses Page_12_2_1_ViewModel unchanged for this message kind: the constructor only forwards the
 * three Prism services, so the items, commands and behaviour all come from that class.
 */
using Prism.Navigation;
using Prism.Services;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 訊息內容：特別通知（G04），與一般通知（G01）相同：訊息與相關個股報價。
    /// </summary>
    public class Page_12_2_3_ViewModel : Page_12_2_1_ViewModel
    {
        public Page_12_2_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            : base(navigationService, pageDialogService, dependencyService)
        {
        }
    }
}
