// Stand-in for the phone: launches the app through the Android stand-in, then reads a user's input, one command
// a line, from standard input, and prints the screen after each (see the README's Start section).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.OneSignal;

namespace AndroidHost
{
    public static class Program
    {
        static int handedShown;

        public static void Main()
        {
            Launch();
            PrintScreen();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words[0], words.Skip(1).ToArray());
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    continue;
                }
                PrintScreen();
            }
        }

        static void Launch()
        {
            Host.Launch(typeof(LanleDex.TorbeZo.Droid.Resource).Assembly);
            var launcher = Host.Top.GetType();
            Host.WaitFor(() => Host.Top?.GetType() != launcher);
            handedShown = 0;
        }

        static void Run(string command, string[] args)
        {
            switch (command)
            {
                case "tap": Host.Tap(Host.ResourceId("Id", args[0])); break;
                case "check": Host.Check(int.Parse(args[0])); break;
                case "back": Host.Back(); break;
                case "link": Host.Link(args[0]); break;
                case "window": Host.NewWindow(args[0], args.ElementAtOrDefault(1)); break;
                case "progress": Host.Progress(int.Parse(args[0])); break;
                case "open": Host.Open(new Intent(Intent.ActionView, Android.Net.Uri.Parse(args[0]))); break;
                case "restart": Launch(); break;
                case "notification":
                    var data = new Dictionary<string, object> { ["path_url"] = args[0] == "null" ? null : args[0] };
                    if (args.Length > 1)
                        data["actionSelected"] = args[1];
                    OneSignal.Current.OpenNotification(data);
                    Host.Resume();
                    break;
                default: throw new ArgumentException("unknown command " + command);
            }
        }

        static void PrintScreen()
        {
            Console.WriteLine(Host.Top == null ? "(the app is closed)" : "[" + Host.Top.GetType().Name + "]");
            Print(Host.Top?.Content);
            if (Host.Dialog != null)
            {
                Console.WriteLine("dialog \"" + Host.Dialog.Dialog.Window.Title + "\"");
                Print(Host.Dialog.Dialog.Content);
            }
            foreach (var intent in Host.Handed.Skip(handedShown))
                Console.WriteLine("to another app: " + intent);
            handedShown = Host.Handed.Count;
            Console.WriteLine("push: tags {" + string.Join(", ", OneSignal.Current.Tags.Keys) + "} subscribed " + OneSignal.Current.Subscribed);
        }

        static void Print(View view)
        {
            if (view is ListView list)
            {
                Console.WriteLine("  " + Describe(list));
                for (int row = 0; row < list.Children.Count; row++)
                    Console.WriteLine("    row " + row + ": " + string.Join(", ", list.Children[row].Descendants().Where(v => v.Id != 0).Select(Describe)));
                return;
            }
            if (view != null && view.Id != 0)
                Console.WriteLine("  " + Describe(view));
            foreach (var child in (view as ViewGroup)?.Children ?? new List<View>())
                Print(child);
        }

        static string Describe(View view) => Host.ResourceName("Id", view.Id) + view switch
        {
            CompoundButton button => " \"" + button.Text + "\" " + (button.Checked ? "[x]" : "[ ]"),
            TextView text => " \"" + text.Text + "\"",
            ProgressBar bar => " progress " + bar.Progress,
            WebView web => " " + web.Url + (web.Reloads > 0 ? " (reloaded " + web.Reloads + ")" : ""),
            _ => "",
        } + (view.Enabled ? "" : " (disabled)");
    }
}
