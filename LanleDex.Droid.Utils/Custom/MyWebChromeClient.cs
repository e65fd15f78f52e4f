/*
 * WebView chrome client that shows page-load progress on a given bar and handles requests to open
 * a new window. It does not open one: it finds the link's URL and sends it to OpenUrl. OpenUrl
 * keeps site links in the same WebView and hands other links to the system. SiteUrl is a public
 * field that OpenUrl reads, and the constructor does not set it.
 */
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using System;
using System.Net;

namespace LanleDex.Droid.Utils.Custom
{
    public class MyWebChromeClient : WebChromeClient
    {
        public ProgressBar progressBar;
        private string parseUrlParam;
        public string SiteUrl;

        public MyWebChromeClient(ProgressBar progressBar, string parseUrlParam)
        {
            this.progressBar = progressBar;
            this.parseUrlParam = parseUrlParam;
        }

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            base.OnProgressChanged(view, newProgress);

            progressBar.Progress = newProgress;
            // At 100 the bar resets to 0, so it looks empty once a page is done; at 40 it shows
            // 40.
            if (newProgress == 100)
            {
                progressBar.Progress = 0;
            }
        }

        public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
        {
            WebView.HitTestResult hitTestResult = view.GetHitTestResult();
            string url = hitTestResult.Extra;
            // For an image inside a link, Extra holds the image source and not the link. The href
            // is asked for instead, and the handler reads it from the message data under
            // parseUrlParam.
            if (hitTestResult.Type == HitTestResult.SrcImageAnchorType)
            {
                Handler handler = new Handler(m =>
                   OpenUrl(view, m.Data.Get(parseUrlParam).ToString()));

                view.RequestFocusNodeHref(Message.Obtain(handler));
            }
            else
            {
                OpenUrl(view, url);
            }

            // Returning false tells the WebView that no new window was made, so resultMsg is never
            // sent.
            return false;
        }

        private void OpenUrl(WebView webView, string url)
        {
            if (url == null)
            {
                return;
            }

            // A match on either the plain or the URL-encoded SiteUrl counts as a site link, so a
            // site address carried inside a query parameter still matches.
            if (url.Contains(SiteUrl) || url.Contains(WebUtility.UrlEncode(SiteUrl)))
            {
                webView.LoadUrl(url);
            }
            else
            {
                webView.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
            }
        }
    }
}
