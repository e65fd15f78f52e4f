// Stand-in for the Mono.Android binding and the AndroidX parts the app uses: Android.App, AppCompatActivity
// and DialogFragment, with just the members the app's files call. Host plays the phone: it launches the
// activity marked MainLauncher, runs the lifecycle, routes intents and delivers the user's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }

        /// <summary>
        /// The filter's Categories are ignored in this stub, unlike Android, which also requires
        /// each category of the intent to be listed in the filter.
        /// </summary>
        internal bool Matches(Intent intent) => Actions.Contains(intent.Action) && intent.Data?.Scheme == DataScheme
            && intent.Data.Host == DataHost && intent.Data.Path.StartsWith(DataPathPrefix ?? "");
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public View Content { get; private set; }
        public DialogFragment OpenDialog { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnResume() { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            Finish();
            return true;
        }

        public void Finish() => Host.Finish(this);
        public bool IsFinishing => !Host.Stack.Contains(this);
        public void SetContentView(int layoutResID) => Content = LayoutInflater.FromContext(this).Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);
    }

    public class Dialog : Java.Lang.Object
    {
        public Window Window { get; } = new Window();
        public View Content { get; internal set; }
    }

    /// <summary>The phone: the app's task, its UI thread, and what the user and other apps do.</summary>
    public static class Host
    {
        class Looper : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback callback, object state) => Queue.Add(() => callback(state));
        }

        static Looper looper = new Looper();

        public static Assembly App { get; private set; }
        /// <summary>The task's activities, the top one last.</summary>
        public static List<Activity> Stack { get; } = new List<Activity>();
        /// <summary>Intents the app handed to other apps (a browser, a chooser).</summary>
        public static List<Intent> Handed { get; } = new List<Intent>();
        public static Activity Top => Stack.LastOrDefault();
        public static DialogFragment Dialog => Top?.OpenDialog;
        public static WebView WebView => Top?.Content?.Descendants().OfType<WebView>().FirstOrDefault();
        internal static XElement Manifest { get; private set; }

        /// <summary>Starts the app in a new process: the activity marked MainLauncher.</summary>
        public static void Launch(Assembly app)
        {
            App = app;
            Manifest = XElement.Load(AppFile("Properties", "AndroidManifest.xml"));
            Stack.Clear();
            Handed.Clear();
            looper = new Looper();
            var main = app.GetTypes().Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            OnUi(() => Route(new Intent(Intent.ActionMain) { Component = main }));
        }

        /// <summary>Runs the UI thread until done holds, for at most the given time; says whether it held.</summary>
        public static bool WaitFor(Func<bool> done, int milliseconds = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            OnUi(() =>
            {
                while (!done() && until > DateTime.UtcNow && looper.Queue.TryTake(out var next, until - DateTime.UtcNow))
                    next();
            });
            return done();
        }

        /// <summary>Taps a view of the open dialog, else of the top activity.</summary>
        public static void Tap(int id) => OnUi(() =>
            ((Dialog?.Dialog.Content ?? Top.Content).FindViewById<View>(id) ?? throw new ArgumentException("no view " + ResourceName("Id", id) + " on the screen")).Tap());

        /// <summary>Taps the checkbox of a row of the open dialog's list.</summary>
        public static void Check(int row) => OnUi(() =>
            Dialog.Dialog.Content.Descendants().OfType<ListView>().First().Children[row].Descendants().OfType<CheckBox>().First().Tap());

        public static void Back() => OnUi(() =>
        {
            if (Dialog != null)
                Dialog.Dismiss();
            else
                Top?.OnKeyDown(Keycode.Back, new KeyEvent());
        });

        /// <summary>Another app starts this intent: it goes to the app's activity whose intent filter takes it.</summary>
        public static void Open(Intent intent) => OnUi(() =>
        {
            intent.Component = App.GetTypes().FirstOrDefault(type => type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Matches(intent)));
            Route(intent);
        });

        /// <summary>The app comes back to the front.</summary>
        public static void Resume() => OnUi(() => Top?.OnResume());

        public static void Link(string url) => OnUi(() => WebView.TapLink(url));
        public static void NewWindow(string href, string imageSrc) => OnUi(() => WebView.OpenWindow(href, imageSrc));
        public static void Progress(int progress) => OnUi(() => WebView.ReportProgress(progress));

        public static int ResourceId(string kind, string name) =>
            (int)(Resource(kind).GetField(name) ?? throw new ArgumentException("no " + kind + " " + name)).GetRawConstantValue();
        public static string ResourceName(string kind, int id) => Resource(kind).GetFields().FirstOrDefault(field => (int)field.GetRawConstantValue() == id)?.Name;
        static Type Resource(string kind) => App.GetTypes().Single(type => type.Name == kind && type.DeclaringType?.Name == "Resource");

        internal static string AppFile(params string[] path) => Path.Combine(path.Prepend(Path.GetDirectoryName(App.Location)).ToArray());
        internal static void Post(Action work) => looper.Queue.Add(work);

        /// <summary>An activity of the app starts; any other intent is handed to another app.</summary>
        internal static void Route(Intent intent)
        {
            if (intent.Component != null)
                Start(intent);
            else
                Handed.Add(intent);
        }

        /// <summary>
        /// Only OnCreate (always with a null bundle), OnNewIntent and OnResume are called here,
        /// unlike Android, which also runs OnStart, OnPause, OnStop and OnDestroy; an activity
        /// dropped from the stack gets no callback.
        /// </summary>
        static void Start(Intent intent)
        {
            var previous = Top;
            var next = intent.Component.GetCustomAttribute<ActivityAttribute>().LaunchMode == LaunchMode.SingleTask
                ? Stack.FirstOrDefault(activity => activity.GetType() == intent.Component) : null;
            if (next != null)
            {
                Stack.RemoveRange(Stack.IndexOf(next) + 1, Stack.Count - Stack.IndexOf(next) - 1);
                next.OnNewIntent(intent);
            }
            else
            {
                next = (Activity)Activator.CreateInstance(intent.Component);
                next.Intent = intent;
                Stack.Add(next);
                next.OnCreate(null);
            }
            if (previous != null && previous != next && previous.GetType().GetCustomAttribute<ActivityAttribute>().NoHistory)
                Stack.Remove(previous);
            next.OnResume();
        }

        internal static void Finish(Activity activity)
        {
            var wasTop = activity == Top;
            Stack.Remove(activity);
            if (wasTop)
                Top?.OnResume();
        }

        /// <summary>Runs work on the UI thread, then what it queued there, so that awaits come back to it.</summary>
        static void OnUi(Action work)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(looper);
            try
            {
                work();
                while (looper.Queue.TryTake(out var next))
                    next();
            }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        /// <summary>
        /// Gives a new FragmentManager on each access, unlike AndroidX, which returns the
        /// activity's one manager; here it only carries the activity to Show.
        /// </summary>
        public FragmentManager SupportFragmentManager => new FragmentManager(this);
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Android.App.Activity Activity;

        internal FragmentManager(Android.App.Activity activity) { Activity = activity; }
    }

    public class DialogFragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; private set; }
        public Android.App.Dialog Dialog { get; private set; }

        public virtual void OnAttach(Context context) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }

        /// <summary>
        /// Runs OnAttach, OnCreateView and OnResume at once inside the call and ignores the tag,
        /// unlike AndroidX, which commits a fragment transaction that runs later and also calls
        /// OnCreate, OnCreateDialog and OnStart.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            OnAttach(Activity);
            Dialog = new Android.App.Dialog { Content = OnCreateView(LayoutInflater.FromContext(Activity), null, null) };
            Activity.OpenDialog = this;
            OnResume();
        }

        /// <summary>
        /// Only clears the activity's open dialog, unlike AndroidX, where dismissing also removes
        /// the fragment and runs its stop and destroy callbacks.
        /// </summary>
        public void Dismiss()
        {
            if (Activity.OpenDialog == this)
                Activity.OpenDialog = null;
        }
    }
}
