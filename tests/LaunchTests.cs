/*
 * Covers the start-up path: the splash screen stays up for a while, then leaves exactly one main
 * activity behind. That activity loads the home page, configures the web view and the push SDK,
 * and on a first launch subscribes to the "global" tag and shows the compact club-alerts dialog. A
 * saved selection that fails to parse into the expected five rows runs that first-launch flow
 * again.
 */
using Android.App;
using Com.OneSignal;
using LanleDex.Core;
using LanleDex.TorbeZo.Droid.Activities;
using LanleDex.TorbeZo.Droid.Fragments;
using Xunit;

namespace LanleDex.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void SplashHandsOverToTheHomePageAndTheFirstLaunchDialog()
        {
            Host.Launch(typeof(MainActivity).Assembly);
            Assert.IsType<Splash>(Host.Top);
            // The wait is expected to time out, so the splash must last longer than 1500 ms before
            // the main activity appears.
            Assert.False(Host.WaitFor(() => Host.Top is MainActivity, 1500));

            // Phone.Launch resets settings, tags and subscription, launches again and waits for
            // the main activity.
            var main = Phone.Launch();

            // Only one activity remains, so the splash is not left beneath the main one.
            Assert.Single(Host.Stack);
            Assert.Equal("https://www.torbezo.pt", Host.WebView.Url);
            Assert.True(Host.WebView.Settings.JavaScriptEnabled && Host.WebView.Settings.DomStorageEnabled);
            Assert.EndsWith(" TorbeZo App v.1.0", Host.WebView.Settings.UserAgentString);
            Assert.Equal("00000000-0000-0000-0000-000000000000", OneSignal.Current.AppId);
            Assert.IsType<SmallerSettingsFragment>(Host.Dialog);
            Assert.Equal("Ativar alertas de clubes", Host.Dialog.Dialog.Window.Title);
            Assert.Equal("global", OneSignal.Current.Tags["global"]);
            Assert.True(OneSignal.Current.Subscribed);
            Assert.False(SettingsManager.IsFirstLaunch);
            // Showing the first-launch dialog by itself stores no row selection.
            Assert.Null(SettingsManager.Indexes);
        }

        [Fact]
        public void ASavedSelectionOfTheWrongLengthRunsTheFirstLaunchFlowAgain()
        {
            Phone.Launch();
            Host.Back();
            // The settings dialogs store five pieces, such as "True|False|True|False|False", so a
            // four-piece value has the wrong length.
            SettingsManager.Indexes = "True|True|True|True";
            OneSignal.Current.SendTag("ensaios", "ensaios");
            OneSignal.Current.SetSubscription(false);

            // With freshInstall false, settings and tags survive the relaunch. The test expects
            // the stray topic tag dropped, subscription turned back on and the dialog shown again.
            Phone.Launch(freshInstall: false);
            Assert.IsType<SmallerSettingsFragment>(Host.Dialog);
            Assert.Equal(new[] { "global" }, OneSignal.Current.Tags.Keys);
            Assert.True(OneSignal.Current.Subscribed);
            Assert.False(SettingsManager.IsFirstLaunch);
        }
    }
}
