/*
 * Shows the site in a WebView inside a single-task activity, and adds push notifications, deep
 * links and a toolbar with back, refresh, share and settings buttons. OnCreate starts the
 * notification service, sets up the WebView, loads the home page and then any deep link from the
 * launching intent, and checks the stored topic choices. A tapped notification only records a URL
 * and flags in NotificationSettings. OnResume then acts on them by loading the URL, sharing or
 * opening a browser, and clears them. OnNewIntent swaps in the new intent so that links arriving
 * while the activity runs also load.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using LanleDex.Core;
using LanleDex.Core.Utils;
using LanleDex.Droid.Utils;
using LanleDex.Droid.Utils.Custom;
using LanleDex.TorbeZo.Data;
using LanleDex.TorbeZo.Droid.Fragments;
using System;
using System.Collections.Generic;


namespace LanleDex.TorbeZo.Droid.Activities
{
    /// <summary>
    /// Because of SingleTask, a VIEW intent for the site reaches the running instance through
    /// OnNewIntent instead of creating a second activity. Declaring screen size and orientation
    /// changes keeps a rotation from recreating the activity, so the loaded page survives.
    /// </summary>
    [Activity(Theme = "@style/MyTheme", LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { "android.intent.action.VIEW" }, Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" }, DataScheme = "http", DataHost = "www.torbezo.pt", DataPathPrefix = "/")]
    public class MainActivity : AppCompatActivity
    {
        ProgressBar progressBar;
        WebView webView;
        string deepLinkUrl;
        static bool DisplayShare;

        ConnectivityManager connectivityManager;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The notification app id is read from the manifest's meta-data entry named
            // onesignal_app_id.
            string appId = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.MetaData).ApplicationInfo.MetaData.GetString("onesignal_app_id");



            // With InFocusDisplaying set to None, a notification that arrives while the app is in
            // front is not displayed. Tapping a notification runs HandleNotificationOpened.
            OneSignal.Current
                        .StartInit(appId)
                        .HandleNotificationOpened(HandleNotificationOpened)
                        .InFocusDisplaying(OSInFocusDisplayOption.None)
                        .EndInit();

            connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);

            SetContentView(Resource.Layout.activity_main);

            webView = FindViewById<WebView>(Resource.Id.webView);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);

            var backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            var refreshButton = FindViewById<ImageButton>(Resource.Id.refreshButton);
            var shareButton = FindViewById<ImageButton>(Resource.Id.shareButton);
            var settingsButton = FindViewById<ImageButton>(Resource.Id.extraButton);

            // The toolbar back button does nothing when there is no history, unlike the hardware
            // key handled in OnKeyDown.
            backButton.Click += (sender, e) => { if (webView.CanGoBack()) webView.GoBack(); };
            refreshButton.Click += (sender, e) => webView.Reload();
            shareButton.Click += (sender, e) => Share();
            settingsButton.Click += (sender, e) =>
            {
                // The settings dialog is blocked while the first-launch flag is still set.
                if (!SettingsManager.IsFirstLaunch)
                    new SettingsFragment().Show(SupportFragmentManager, "dialog");
            };

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            string version = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName;
            // The app version is appended to the default user agent. For example, VersionName 2.1
            // adds " TorbeZo App v.2.1".
            webView.Settings.UserAgentString = webView.Settings.UserAgentString + " TorbeZo App v." + version;

            webView.SetWebViewClient(new MyWebViewClient("https://www.torbezo.pt") { TargetParameter = true });
            webView.SetWebChromeClient(new MyWebChromeClient(progressBar, "url") { SiteUrl = "https://www.torbezo.pt" });

            // The home page loads first, and LoadDeepLink replaces it only when the intent carries
            // a link.
            webView.LoadUrl("https://www.torbezo.pt");
            LoadDeepLink();


            // Indexes stores one boolean per topic as a string. If the decoded count differs from
            // the current topic list, for example 5 stored against 6 topics, the choices reset to
            // all false, first launch is forced, and every topic tag is deleted.
            if (BoolStringConverter.ConvertBack(SettingsManager.Indexes).Length != Constants.TOPICS_LIST_KEYS.Length)
            {
                SettingsManager.IsFirstLaunch = true;
                SettingsManager.Indexes = BoolStringConverter.Convert(new bool[Constants.TOPICS_LIST_KEYS.Length]);
                OneSignal.Current.DeleteTags(new List<string>(Constants.TOPICS_LIST_KEYS));
            }

            // When global notifications are on, the main channel tag is sent again on every
            // creation.
            if (SettingsManager.GetGlobalNotifications)
                OneSignal.Current.SendTag(SharedConstants.MAIN_CHANNEL, SharedConstants.MAIN_CHANNEL);

            if (SettingsManager.IsFirstLaunch)
            {
                //Apagar quaisquer subscrições activas automaticamente devido a uma actualização
                OneSignal.Current.GetTags(delegate (Dictionary<string, object> tags)
                {
                    // The tags are deleted only after they have been fetched, and the fetched
                    // dictionary is not inspected.
                    OneSignal.Current.DeleteTags(Constants.TOPICS_LIST_KEYS);
                });

                //Subscrever ao canal principal
                OneSignal.Current.SendTag(SharedConstants.MAIN_CHANNEL, SharedConstants.MAIN_CHANNEL);
                SettingsManager.Indexes = null;

                OneSignal.Current.SetSubscription(true);

                // A failure to show the dialog is ignored, and finally still clears the flag so
                // this block runs only once.
                try
                {
                    new SmallerSettingsFragment().Show(SupportFragmentManager, "dialog");
                }
                catch { }
                finally { SettingsManager.IsFirstLaunch = false; }
            }
        }

        // Reads the notification's extra data. A present but null URL maps to the home page, and
        // an unknown action value sets no flag. Errors are written to the console instead of being
        // thrown.
        private void HandleNotification(OSNotification notification)
        {
            try
            {
                if (notification.payload == null || notification.payload.additionalData == null)
                    return;

                var additionalData = notification.payload.additionalData;

                if (additionalData != null)
                {
                    if (additionalData.TryGetValue(SharedConstants.PARSE_URL_PARAM, out object url))
                    {
                        if (url != null)
                            NotificationSettings.NotificationUrl = url.ToString();
                        else
                            NotificationSettings.NotificationUrl = "https://www.torbezo.pt";
                    }

                    if (additionalData.TryGetValue(SharedConstants.ACTION_SELECTED, out object action))
                    {
                        if (action != null)
                        {
                            switch (action.ToString())
                            {
                                case SharedConstants.SHARE_KEY: NotificationSettings.ShowShareInformation = true; break;
                                case SharedConstants.BROWSER_KEY: NotificationSettings.ShowBrowser = true; break;
                            }
                        }
                    }
                }
            }
            catch (Exception e) { Console.WriteLine(e.StackTrace); }
        }

        private void HandleNotificationOpened(OSNotificationOpenedResult notification)
        {
            if (notification != null && notification.notification != null)
                HandleNotification(notification.notification);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replacing Intent is what lets LoadDeepLink read the new link instead of the one the
            // activity was launched with.
            this.Intent = intent;
            LoadDeepLink();
        }

        // A link opened from another app gives the host and path, without the scheme.
        private void LoadDeepLink()
        {
            deepLinkUrl = IntentUtils.GetIntentUrl(Intent, SharedConstants.PARSE_URL_PARAM);
            if (deepLinkUrl != null)
                webView.LoadUrl(Constants.HTTP_URL + deepLinkUrl);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The steps run in a fixed order: load the notification URL, share, then open the
            // browser.
            if (!String.IsNullOrWhiteSpace(NotificationSettings.NotificationUrl))
                webView.LoadUrl(NotificationSettings.NotificationUrl);

            if (NotificationSettings.ShowShareInformation)
                Share();

            // This reads NotificationUrl, so the reset below must stay after it; without one, the
            // page shown opens, as Share does.
            if (NotificationSettings.ShowBrowser)
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(NotificationSettings.NotificationUrl ?? webView.Url)));
            }

            // Clearing the flags here makes each notification act once, so returning from the
            // share chooser or browser does not repeat the action.
            NotificationSettings.ShowBrowser = false;
            NotificationSettings.ShowShareInformation = false;
            NotificationSettings.NotificationUrl = null;
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back first walks the page history. On the first page it falls through to the base
            // handling.
            if (keyCode == Keycode.Back && webView.CanGoBack())
            {
                webView.GoBack();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        // Shares the WebView's current URL as plain text through a chooser titled "Partilhar".
        public void Share()
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, webView.Url);
            StartActivity(Intent.CreateChooser(intent, "Partilhar"));
        }
    }
}
