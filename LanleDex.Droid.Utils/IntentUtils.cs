/*
 * Gets a URL from an intent. It uses the data URI's host and path when there is a data URI,
 * otherwise the string extra under parseUrlParam, and otherwise returns null.
 */
using Android.Content;
using LanleDex.Core;

namespace LanleDex.Droid.Utils
{
    public static class IntentUtils
    {
        public static string GetIntentUrl(Intent intent, string parseUrlParam)
        {
            string url = null;
            if (intent.Data != null)
            {
                // The scheme, query and fragment are dropped, so the result is just host followed
                // by path.
                url = intent.Data.Host + intent.Data.Path;
            }
            else if (intent.Extras != null && intent.Extras.ContainsKey(parseUrlParam))
            {
                url = intent.Extras.GetString(parseUrlParam);
            }

            return url;

        }
    }
}
