/*
 * Compiled XAML content view whose constructor loads its markup and discards any exception.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View_3_3_1_4 : ContentView
    {
        public View_3_3_1_4()
        {
            try
            {
                // If this throws, construction still succeeds, possibly without the content
                // defined in markup.
                InitializeComponent();
            }
            catch
            {
                // ignored
            }
        }
    }
}
