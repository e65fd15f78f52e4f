using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Threading.Tasks;
using static Android.Provider.Settings;

namespace LanleDex.TorbeZo.Droid.Activities
{
    /// <summary>
    /// NoHistory drops the splash from the back stack, so Back from MainActivity does not return
    /// here.
    /// </summary>
    [Activity(MainLauncher = true, Icon = "@drawable/ic_launcher", NoHistory = true, Theme = "@style/MyTheme")]
    public class Splash : Activity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(TorbeZo.Droid.Resource.Layout.activity_splash);
            // Fixed two-second splash; async void means the activity may already be gone by then,
            // and MainActivity starts only if the user has not left it.
            await Task.Delay(2000);
            
            if (!IsFinishing)
                StartActivity(typeof(MainActivity));
        }
    }
}
