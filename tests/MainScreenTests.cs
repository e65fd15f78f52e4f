/*
 * Drives the main screen through the host. It covers the toolbar buttons and back key over the web
 * view history, which links load in place and which go out, notification taps, deep-link intents,
 * new-window requests and the progress bar. Host.Handed records every intent passed to another
 * app, in order, so counting it and reading its last entry shows what went out. Most tests press
 * Back once after launching to close the first-launch dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Com.OneSignal;
using LanleDex.Core;
using LanleDex.TorbeZo.Droid;
using LanleDex.TorbeZo.Droid.Activities;
using LanleDex.TorbeZo.Droid.Fragments;
using Xunit;

namespace LanleDex.Tests
{
    public class MainScreenTests
    {
        static Intent Link(string url) => new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));

        /// <summary>
        /// The last handed intent must be a chooser titled "Partilhar" that wraps a plain-text SEND
        /// carrying the URL.
        /// </summary>
        static void AssertShared(string url)
        {
            var chooser = Host.Handed.Last();
            Assert.Equal(Intent.ActionChooser, chooser.Action);
            Assert.Equal("Partilhar", chooser.Extras.GetString(Intent.ExtraTitle));
            var send = (Intent)chooser.Extras.Get(Intent.ExtraIntent);
            Assert.Equal((Intent.ActionSend, "text/plain", url), (send.Action, send.Type, send.Extras.GetString(Intent.ExtraText)));
        }

        [Fact]
        public void ToolbarAndBackKeyWalkTheHistoryReloadShareAndOpenSettings()
        {
            Phone.Launch();
            Host.Back();
            Host.Link("https://www.torbezo.pt/desporto");
            // The toolbar back button returns to the previous page; on the first page a second tap
            // leaves it there.
            Host.Tap(Resource.Id.backButton);
            Assert.Equal("https://www.torbezo.pt", Host.WebView.Url);
            Host.Tap(Resource.Id.backButton);
            Assert.Equal("https://www.torbezo.pt", Host.WebView.Url);

            Host.Tap(Resource.Id.refreshButton);
            Assert.Equal(1, Host.WebView.Reloads);
            Host.Tap(Resource.Id.shareButton);
            AssertShared("https://www.torbezo.pt");

            // While IsFirstLaunch is true the extra button opens nothing; once it is false it
            // opens the full settings dialog.
            SettingsManager.IsFirstLaunch = true;
            Host.Tap(Resource.Id.extraButton);
            Assert.Null(Host.Dialog);
            SettingsManager.IsFirstLaunch = false;
            Host.Tap(Resource.Id.extraButton);
            Assert.IsType<SettingsFragment>(Host.Dialog);
            Assert.Equal("Ativar alertas de clubes", Host.Dialog.Dialog.Window.Title);
            Host.Back();

            // The back key first walks the web view history, and once at the first page it closes
            // the activity, leaving the stack empty.
            Host.Link("https://www.torbezo.pt/tech");
            Host.Back();
            Assert.Equal("https://www.torbezo.pt", Host.WebView.Url);
            Host.Back();
            Assert.Empty(Host.Stack);
        }

        [Fact]
        public void SiteLinksLoadInPlaceAndOthersGoToTheBrowser()
        {
            Phone.Launch();
            Host.Link("https://www.torbezo.pt/noticias/1");
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);
            // A different host, a share page whose query only mentions the site, and a site page
            // carrying a premium target query must all leave the app. Each goes out as a VIEW
            // intent, in order, while the loaded page stays the same.
            var outside = new[] { "https://www.obrelix.pt/", "https://www.sharethis.com/share?u=https://www.torbezo.pt", "https://www.torbezo.pt/premium?target=conteudo_fechado" };
            foreach (var url in outside)
                Host.Link(url);
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);
            Assert.Equal(outside, Host.Handed.Select(intent => intent.Data.ToString()));
            Assert.All(Host.Handed, intent => Assert.Equal(Intent.ActionView, intent.Action));
        }

        [Fact]
        public void TappedNotificationsActOnceWhenTheAppResumes()
        {
            Phone.Launch();
            Host.Back();
            // The notification data carries path_url and, optionally, actionSelected. The app is
            // resumed after each tap, since the test expects the action to take effect there.
            void Tap(string pathUrl, string action = null)
            {
                var data = new Dictionary<string, object> { ["path_url"] = pathUrl };
                if (action != null)
                    data["actionSelected"] = action;
                OneSignal.Current.OpenNotification(data);
                Host.Resume();
            }

            Tap("https://www.torbezo.pt/n/1");
            Assert.Equal("https://www.torbezo.pt/n/1", Host.WebView.Url);
            Assert.Empty(Host.Handed);
            // A share action with no path shares the current page and leaves the web view where it
            // was.
            Tap(null, "share_button");
            Assert.Equal("https://www.torbezo.pt", Host.WebView.Url);
            AssertShared("https://www.torbezo.pt");
            Tap("https://www.torbezo.pt/n/2", "browser_button");
            Assert.Equal("https://www.torbezo.pt/n/2", Host.Handed.Last().Data.ToString());

            // A later resume with no new tap must not repeat the previous notification: Handed
            // still holds just the share chooser and the browser intent.
            Host.Link("https://www.torbezo.pt/n/3");
            Host.Resume();
            Assert.Equal("https://www.torbezo.pt/n/3", Host.WebView.Url);
            Assert.Equal(2, Host.Handed.Count);

            // With no path_url, the browser action is expected to hand out the current page.
            OneSignal.Current.OpenNotification(new Dictionary<string, object> { ["actionSelected"] = "browser_button" });
            Host.Resume();
            Assert.Equal("https://www.torbezo.pt/n/3", Host.Handed.Last().Data.ToString());
        }

        [Fact]
        public void DeepLinksOpenInTheAppOnceAtStartAndWhileRunning()
        {
            Phone.Launch();
            Host.Back();
            Host.Back();
            Assert.Empty(Host.Stack);

            // With an empty stack, a link intent starts the main activity, and the http link is
            // loaded as https.
            Host.Open(Link("http://www.torbezo.pt/noticias/1"));
            var main = Assert.IsType<MainActivity>(Host.Top);
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);

            Host.Back();
            // While running, the same activity instance takes the new link. GoBack reaching the
            // first article after the extra resume shows history is kept and the link loaded only
            // once.
            Host.Open(Link("http://www.torbezo.pt/noticias/2"));
            Assert.Same(main, Host.Top);
            Assert.Equal("https://www.torbezo.pt/noticias/2", Host.WebView.Url);
            Host.Resume();
            Host.WebView.GoBack();
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);

            // A deep link to another host is handed to the browser, and exactly once.
            Host.Open(Link("http://www.obrelix.pt/other"));
            Assert.Same(main, Host.Top);
            Assert.Equal("www.obrelix.pt", Assert.Single(Host.Handed).Data.Host);
        }

        [Fact]
        public void NewWindowsLoadTheirLinkAndProgressDrivesTheBar()
        {
            Phone.Launch();
            // A new-window request loads its link in place whether or not it carries an image URL,
            // while a link to another host is handed out.
            Host.NewWindow("https://www.torbezo.pt/galeria/3", "https://www.torbezo.pt/img/3.jpg");
            Assert.Equal("https://www.torbezo.pt/galeria/3", Host.WebView.Url);
            Host.NewWindow("https://www.torbezo.pt/galeria/4", null);
            Assert.Equal("https://www.torbezo.pt/galeria/4", Host.WebView.Url);
            Host.NewWindow("https://www.obrelix.pt/", null);
            Assert.Equal("https://www.torbezo.pt/galeria/4", Host.WebView.Url);
            Assert.Equal("https://www.obrelix.pt/", Assert.Single(Host.Handed).Data.ToString());

            var bar = Host.Top.FindViewById<Android.Widget.ProgressBar>(Resource.Id.progressBar);
            // The bar follows progress below 100, and at 100 it drops back to 0.
            Host.Progress(40);
            Assert.Equal(40, bar.Progress);
            Host.Progress(100);
            Assert.Equal(0, bar.Progress);
        }
    }
}
