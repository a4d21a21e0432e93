/*
 * Declares showing and hiding a loading page, with InitLoadingPage taking an optional ContentPage
 * that defaults to null.
 */
using Xamarin.Forms;

namespace Toolbox.Interface
{
    public interface ILodingPageService
    {
        void InitLoadingPage(ContentPage loadingIndicatorPage = null);

        void ShowLoadingPage();

        void HideLoadingPage();
    }
}
