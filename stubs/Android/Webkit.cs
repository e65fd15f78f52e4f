// Stand-in for the Mono.Android binding: Android.Webkit. No network and no drawing: the WebView keeps the history
// of the URLs it loaded and its settings, and hands page input (link taps, new windows, load progress) to its
// clients, as Android does.
using System.Collections.Generic;
using Android.OS;
using Android.Views;

namespace Android.Webkit
{
    public enum HitTestResult { UnknownType = 0, SrcAnchorType = 7, SrcImageAnchorType = 8 }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 14; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Mobile Safari/537.36";
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
    }

    public class WebView : View
    {
        readonly List<string> history = new List<string>();
        int current = -1;
        WebViewClient client;
        WebChromeClient chromeClient;
        HitTestResult hitTestResult = new HitTestResult();
        string focusHref, focusImageSrc;

        public class HitTestResult : Java.Lang.Object
        {
            public Android.Webkit.HitTestResult Type { get; internal set; }
            public string Extra { get; internal set; }
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url => current < 0 ? null : history[current];
        public int Reloads { get; private set; }

        public void LoadUrl(string url)
        {
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(url);
            current++;
        }

        public bool CanGoBack() => current > 0;

        public void GoBack()
        {
            if (CanGoBack())
                current--;
        }

        public void Reload() => Reloads++;
        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;
        public HitTestResult GetHitTestResult() => hitTestResult;

        /// <summary>Puts the focused anchor's "url", "title" and "src" into the message's data and sends it to its handler.</summary>
        public void RequestFocusNodeHref(Message hrefMsg)
        {
            hrefMsg.Data.PutString("url", focusHref);
            hrefMsg.Data.PutString("title", null);
            hrefMsg.Data.PutString("src", focusImageSrc);
            hrefMsg.SendToTarget();
        }

        /// <summary>The user taps a link in the page.</summary>
        public void TapLink(string url)
        {
            if (client?.ShouldOverrideUrlLoading(this, url) != true)
                LoadUrl(url);
        }

        /// <summary>The page opens a new window from a link, or from an image inside a link when imageSrc is given.</summary>
        public void OpenWindow(string href, string imageSrc)
        {
            focusHref = href;
            focusImageSrc = imageSrc;
            hitTestResult = new HitTestResult
            {
                Type = imageSrc == null ? Android.Webkit.HitTestResult.SrcAnchorType : Android.Webkit.HitTestResult.SrcImageAnchorType,
                Extra = imageSrc ?? href,
            };
            chromeClient?.OnCreateWindow(this, false, true, new Message());
        }

        public void ReportProgress(int progress) => chromeClient?.OnProgressChanged(this, progress);
    }
}
