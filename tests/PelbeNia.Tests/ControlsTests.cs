using Behaviors;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// In the "Forms" collection, apart from the tests of the "Core" collection, since
    /// PhonePlatform.Init makes the calling thread the main thread.
    /// </summary>
    [Collection("Forms")]
    public class ControlsTests
    {
        public ControlsTests()
        {
            PhoneHost.PhonePlatform.Init();
        }

        [Fact]
        public void EntryRegulationRefusesTextOutsidePattern()
        {
            var entry = new Entry();
            entry.Behaviors.Add(new EntryRegulation { RegexPattern = "^[0-9]{0,10}$" });
            entry.Text = "0912";
            entry.Text = "0912a";
            Assert.Equal("0912", entry.Text);
            entry.Text = "09123456789";
            Assert.Equal("0912", entry.Text);
        }
    }
}
