using System;
using PelbeNia.Models;
using PelbeNia.Support;
using Utility.Support.Converters;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    public class ToolboxExtensionsTests
    {
        private enum Nested { [Code("1"), Description("loading_run1")] A }

        [Fact]
        public void StringHelpers()
        {
            Assert.Equal("abc", "abc".GetLeft(55));
            Assert.Equal("ab", "abc".GetLeft(2));
            Assert.Equal(5, "".GetInt(5));
            Assert.Equal(0, "x".GetInt());
            Assert.Equal(12, "12".GetInt(5));
        }

        [Fact]
        public void DateExpiryAndStoredAccount()
        {
            Assert.True(DateTime.Now.AddMinutes(-1).IsDateExpire());
            Assert.False(DateTime.Now.AddDays(1).IsDateExpire());
            var encoded = "A123456789".GetLocalDataEncode();
            Assert.NotEqual("A123456789", encoded);
            Assert.Equal("A123456789", encoded.GetLocalDataDecode());
        }

        [Fact]
        public void EnumAttributesReadBack()
        {
            Assert.Equal("page", DataFridgeEnum.accountLogin.GetName());
            Assert.Equal("群益客戶帳號登入成功", DataFridgeEnum.accountLogin.GetCode());
            Assert.Equal("LINE", LoginTypeEnum.Line.GetName());
            Assert.Equal("4", LoginTypeEnum.Line.GetCode());
            Assert.Equal("icon_s_line", LoginTypeEnum.Line.GetDescription());
            Assert.Equal(1, Nested.A.GetCode().GetInt(0));
            Assert.Equal("loading_run1", Nested.A.GetDescription());
        }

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
