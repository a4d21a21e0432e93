using Utility.Support.Converters;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    public class ConvertersTests
    {
        /// <summary>
        /// The home screen colours the index change with numericToColor: up colorMain, down
        /// colorStockGreen, none white, a non-double gray.
        /// </summary>
        [Fact]
        public void HomeIndexColour()
        {
            // new Application() needs the phone's platform services; the converter only reads Resources.
            Application.Current = (Application)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Application));
            Application.Current.Resources["colorMain"] = Color.FromHex("#B50033");
            Application.Current.Resources["colorStockGreen"] = Color.FromHex("#81FF89");
            var c = new ConvertNumericToColor();
            Assert.Equal(Color.FromHex("#B50033"), c.Convert(1.5, typeof(Color), null, null));
            Assert.Equal(Color.FromHex("#81FF89"), c.Convert(-0.2, typeof(Color), null, null));
            Assert.Equal(Color.White, c.Convert(0d, typeof(Color), null, null));
            Assert.Equal(Color.Gray, c.Convert(3, typeof(Color), null, null));
        }
    }
}
