// Stand-in for Xamarin.Auth (not served here): App.xaml.cs and Views/Page_5_1_2.xaml.cs import the
// namespace but use none of its types (LINE sign-in runs through Page_OAuth's web view).
namespace Xamarin.Auth
{
    /// <summary>Gives the namespace a type, so that the imports resolve.</summary>
    public static class Placeholder
    {
    }
}
