/*
 * Static, process-wide notification state: two boolean display flags and a URL string, all freely
 * settable.
 */
namespace LanleDex.TorbeZo.Droid.Activities
{
    public static class NotificationSettings
    {
        public static bool ShowShareInformation { get; set; }
        public static bool ShowBrowser { get; set; }
        public static string NotificationUrl { get; set; }
    }
}
