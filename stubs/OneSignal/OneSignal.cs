// Stand-in for OneSignal's Xamarin push SDK (Com.OneSignal), which can't be had here: no server; the device's
// tags and subscription are kept in memory, and the host can open a notification with given additional data.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public enum OSInFocusDisplayOption { None }

    public class OSNotificationOpenedResult { public OSNotification notification; }

    public class OSNotification { public OSNotificationPayload payload; }

    public class OSNotificationPayload { public Dictionary<string, object> additionalData; }
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        Action<OSNotificationOpenedResult> opened;

        public static OneSignal Current { get; } = new OneSignal();
        public string AppId { get; private set; }
        public Dictionary<string, string> Tags { get; } = new Dictionary<string, string>();
        public bool Subscribed { get; set; }

        public OneSignal StartInit(string appId) { AppId = appId; return this; }
        public OneSignal HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { opened = handler; return this; }
        public OneSignal InFocusDisplaying(OSInFocusDisplayOption option) => this;
        public void EndInit() { }

        public void SendTag(string key, string value) => Tags[key] = value;
        public void SendTags(IDictionary<string, string> tags) { foreach (var tag in tags) Tags[tag.Key] = tag.Value; }
        public void DeleteTag(string key) => Tags.Remove(key);
        public void DeleteTags(IList<string> keys) { foreach (var key in keys) Tags.Remove(key); }
        public void GetTags(Action<Dictionary<string, object>> received) => received(Tags.ToDictionary(tag => tag.Key, tag => (object)tag.Value));
        public void SetSubscription(bool enable) => Subscribed = enable;

        /// <summary>The user taps a notification carrying this additional data.</summary>
        public void OpenNotification(Dictionary<string, object> additionalData) =>
            opened?.Invoke(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } } });
    }
}
