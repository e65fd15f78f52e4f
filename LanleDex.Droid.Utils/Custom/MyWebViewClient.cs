/*
 * Chooses for each navigation whether the URL loads inside the WebView or opens in an outside app.
 * Site links stay inside, except sharethis links. When TargetParameter is set, links with the
 * closed-content target parameter are also sent outside.
 */
using Android.Content;
using Android.Webkit;
using System;
using System.Net;

namespace LanleDex.Droid.Utils.Custom
{
    public class MyWebViewClient : WebViewClient
    {
        private string SiteUrl { get; set; }

        public bool TargetParameter;

        public MyWebViewClient(string siteUrl)
        {
            SiteUrl = siteUrl;
        }

        /// <summary>
        /// It always returns true, so the WebView never loads on its own; every in-site load goes
        /// through the explicit LoadUrl.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (TargetParameter)
            {
                // A site URL that holds "target=conteudo_fechado" fails this test and goes to an
                // outside app.
                if (!url.Contains("target=conteudo_fechado") && !url.Contains("sharethis.com") &&
                    (url.Contains(SiteUrl) || url.Contains(WebUtility.UrlEncode(SiteUrl))))
                {
                    view.LoadUrl(url);
                }
                else
                {
                    view.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                }
            }
            else
            {
                if (!url.Contains("sharethis.com") &&
                    (url.Contains(SiteUrl) || url.Contains(WebUtility.UrlEncode(SiteUrl))))
                {
                    view.LoadUrl(url);
                }
                else
                {
                    view.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                }
            }

            return true;
        }
    }
}
