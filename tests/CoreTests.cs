using System;
using Android.Content;
using LanleDex.Core;
using LanleDex.Core.Utils;
using LanleDex.Droid.Utils;
using Plugin.Settings;
using Xunit;

namespace LanleDex.Tests
{
    public class CoreTests
    {
        [Fact]
        public void BoolStringConverterRoundTripsAndRejectsEmptyPieces()
        {
            Assert.Equal("True|False|True", BoolStringConverter.Convert(new[] { true, false, true }));
            Assert.Equal(new[] { true, false, true }, BoolStringConverter.ConvertBack("True|False|True"));
            Assert.Empty(BoolStringConverter.ConvertBack(null));
            Assert.Throws<FormatException>(() => BoolStringConverter.ConvertBack("True|"));
        }

        [Fact]
        public void SettingsManagerKeepsEachSettingWithItsDefault()
        {
            ((MemorySettings)CrossSettings.Current).Values.Clear();
            Assert.True(SettingsManager.IsFirstLaunch);
            Assert.False(SettingsManager.GetTopicsNotifications);
            Assert.True(SettingsManager.GetGlobalNotifications);
            Assert.Null(SettingsManager.Indexes);
            Assert.Equal("", SettingsManager.GeneralSettings);

            SettingsManager.GetGlobalNotifications = false;
            SettingsManager.Indexes = "True";
            Assert.False(SettingsManager.GetGlobalNotifications);
            Assert.Equal("True", SettingsManager.Indexes);
        }

        [Fact]
        public void GetIntentUrlTakesTheDataThenTheExtra()
        {
            var link = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.torbezo.pt/noticias/1")).PutExtra("path_url", "other");
            Assert.Equal("www.torbezo.pt/noticias/1", IntentUtils.GetIntentUrl(link, "path_url"));
            Assert.Equal("https://www.torbezo.pt/x", IntentUtils.GetIntentUrl(new Intent(Intent.ActionView).PutExtra("path_url", "https://www.torbezo.pt/x"), "path_url"));
            Assert.Null(IntentUtils.GetIntentUrl(new Intent(Intent.ActionView).PutExtra("other", "x"), "path_url"));
        }
    }
}
