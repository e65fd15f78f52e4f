using Android.App;
using Com.OneSignal;
using LanleDex.TorbeZo.Droid.Activities;
using Plugin.Settings;
using Xunit;

// Settings, tags and NotificationSettings are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanleDex.Tests
{
    /// <summary>Starts the app on the Android stand-in as a phone does.</summary>
    static class Phone
    {
        public static MainActivity Launch(bool freshInstall = true)
        {
            if (freshInstall)
            {
                ((MemorySettings)CrossSettings.Current).Values.Clear();
                OneSignal.Current.Tags.Clear();
                OneSignal.Current.Subscribed = false;
            }
            Host.Launch(typeof(MainActivity).Assembly);
            Assert.True(Host.WaitFor(() => Host.Top is MainActivity));
            return (MainActivity)Host.Top;
        }
    }
}
