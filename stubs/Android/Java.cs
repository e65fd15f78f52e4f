// Stand-in for the Mono.Android binding (Android does not run here): Java.Lang.Object, and one empty type for
// each namespace or alias that the app's using lines name and nothing else fills.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        readonly string text;

        public Object() { }
        Object(string text) { this.text = text; }

        public static implicit operator Object(string text) => text == null ? null : new Object(text);
        public override string ToString() => text ?? base.ToString();
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Android.Runtime { public static class JNIEnv { } }
namespace Android.Text.Format { public static class DateUtils { } }
namespace Android.Provider { public static class Settings { } }
namespace Android.Graphics { public struct Color { } }
namespace Android.App { public class AlertDialog : Dialog { } }
