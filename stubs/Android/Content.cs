// Stand-in for the Mono.Android binding: Android.Content, Android.Content.PM, Android.OS and Android.Net, with
// just the members the app's files call. Intents the app starts for its own activities go to the host; any
// other is handed to "another app" (Host.Handed). The package manager reads the app's AndroidManifest.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => Host.Manifest.Attribute("package")?.Value;

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent) => Host.Route(intent);

        /// <summary>
        /// Gives a ConnectivityManager with no members for the connectivity name and null for any
        /// other name, unlike Android, which serves many system services.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == ConnectivityService ? new ConnectivityManager() : null;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent(string action, Android.Net.Uri uri = null) { Action = action; Data = uri; }
        public Intent(Context context, System.Type type) { Component = type; }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public string Type { get; private set; }
        public Bundle Extras { get; private set; }
        /// <summary>The activity class the intent is for, once known.</summary>
        public System.Type Component { get; set; }

        /// <summary>
        /// Leaves Data as it is and returns nothing, unlike Android, whose setType clears any data
        /// and returns the intent.
        /// </summary>
        public void SetType(string type) => Type = type;

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser).PutExtra(ExtraTitle, title);
            chooser.Extras.Put(ExtraIntent, target);
            return chooser;
        }

        public override string ToString() => "Intent { act=" + Action + (Data == null ? "" : " dat=" + Data)
            + (Type == null ? "" : " typ=" + Type) + (Extras == null ? "" : " extras=" + Extras) + " }";
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags { MetaData = 128 }

    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// The package name is ignored and the app's own manifest is read, unlike Android, which
        /// throws for an unknown package; meta-data values stay strings, where Android stores
        /// numbers and booleans typed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = Host.Manifest;
            var metaData = new Bundle();
            foreach (var item in manifest.Descendants("application").Elements("meta-data"))
                metaData.PutString((string)item.Attribute(android + "name"), (string)item.Attribute(android + "value"));
            return new PackageInfo
            {
                VersionName = (string)manifest.Attribute(android + "versionName"),
                ApplicationInfo = new ApplicationInfo { MetaData = flags.HasFlag(PackageInfoFlags.MetaData) ? metaData : null },
            };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public Bundle MetaData { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object>();

        public bool ContainsKey(string key) => values.ContainsKey(key);
        public Java.Lang.Object Get(string key) => values.GetValueOrDefault(key);
        /// <summary>
        /// Any stored value comes back as its string, unlike Android, whose getString gives null
        /// for a value that is not a string.
        /// </summary>
        public string GetString(string key) => Get(key)?.ToString();
        public void PutString(string key, string value) => values[key] = value;
        internal void Put(string key, Java.Lang.Object value) => values[key] = value;

        public override string ToString() => "{" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}";
    }

    public class Message : Java.Lang.Object
    {
        public Bundle Data { get; } = new Bundle();
        public Handler Target { get; private set; }

        public static Message Obtain(Handler target) => new Message { Target = target };

        /// <summary>Queues the message for its handler on the UI thread, as the main looper does.</summary>
        public void SendToTarget() => Host.Post(() => Target.HandleMessage(this));
    }

    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> handler;

        public Handler(Action<Message> handler) { this.handler = handler; }

        public virtual void HandleMessage(Message msg) => handler(msg);
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
            if (System.Uri.TryCreate(text, UriKind.Absolute, out var parsed))
            {
                Scheme = parsed.Scheme;
                Host = parsed.Host;
                Path = parsed.AbsolutePath;
            }
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public string Scheme { get; }
        public string Host { get; }
        public string Path { get; }

        public override string ToString() => text;
    }

    public class ConnectivityManager : Java.Lang.Object { }
}
