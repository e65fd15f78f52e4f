using Android.App;
using Android.Content;
using LanleDex.TorbeZo.Droid.Activities;
using Xunit;

namespace LanleDex.Tests
{
    public class MainScreenTests
    {
        static Intent Link(string url) => new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));

        [Fact]
        public void DeepLinksOpenInTheAppOnceAtStartAndWhileRunning()
        {
            Phone.Launch();
            Host.Back();
            Host.Back();
            Assert.Empty(Host.Stack);

            Host.Open(Link("http://www.torbezo.pt/noticias/1"));
            var main = Assert.IsType<MainActivity>(Host.Top);
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);

            Host.Back();
            Host.Open(Link("http://www.torbezo.pt/noticias/2"));
            Assert.Same(main, Host.Top);
            Assert.Equal("https://www.torbezo.pt/noticias/2", Host.WebView.Url);
            Host.Resume();
            Host.WebView.GoBack();
            Assert.Equal("https://www.torbezo.pt/noticias/1", Host.WebView.Url);

            Host.Open(Link("http://www.obrelix.pt/other"));
            Assert.Same(main, Host.Top);
            Assert.Equal("www.obrelix.pt", Assert.Single(Host.Handed).Data.Host);
        }

        [Fact]
        public void AnImageInsideALinkOpensTheLinkInANewWindow()
        {
            Phone.Launch();
            Host.NewWindow("https://www.torbezo.pt/galeria/3", "https://www.torbezo.pt/img/3.jpg");
            Assert.Equal("https://www.torbezo.pt/galeria/3", Host.WebView.Url);
        }
    }
}
