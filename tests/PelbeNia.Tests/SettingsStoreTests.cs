using System;
using Plugin.Settings;
using Xunit;

namespace PelbeNia.Tests
{
    public class SettingsStoreTests
    {
        /// <summary>What CrossSettings.Current keeps is in the file: a fresh store (as after a restart) reads it back.</summary>
        [Fact]
        public void ValuesSurviveARestart()
        {
            var token = "token=" + Guid.NewGuid() + "\n第二行";
            var when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc).AddTicks(Environment.TickCount & 0xFFFF);
            var flag = (Environment.TickCount & 1) == 0;
            CrossSettings.Current.AddOrUpdateValue("SettingsStoreTests.Token", token);
            CrossSettings.Current.AddOrUpdateValue("SettingsStoreTests.When", when);
            CrossSettings.Current.AddOrUpdateValue("SettingsStoreTests.Flag", flag);

            var restarted = new FileSettings();

            Assert.Equal(token, restarted.GetValueOrDefault("SettingsStoreTests.Token", ""));
            Assert.Equal(when, restarted.GetValueOrDefault("SettingsStoreTests.When", DateTime.MinValue));
            Assert.Equal(flag, restarted.GetValueOrDefault("SettingsStoreTests.Flag", !flag));
        }
    }
}
