// Stand-in for the Mono.Android binding: Android.Views and Android.Widget, with just the members the app's
// files call. LayoutInflater builds views from the app's Resources/layout/<name>.xml: each element becomes the
// stand-in view class of that name, and "@+id/x" gives it Resource.Id.x.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public int Id { get; set; }
        public Context Context { get; internal set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        public virtual IEnumerable<View> Descendants() { yield return this; }
        public T FindViewById<T>(int id) where T : View => Descendants().OfType<T>().FirstOrDefault(view => view.Id == id);

        /// <summary>The user taps the view; a disabled one does nothing.</summary>
        public void Tap()
        {
            if (Enabled)
                OnTap();
        }

        protected virtual void OnTap() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ViewGroup : View
    {
        public List<View> Children { get; } = new List<View>();

        public void AddView(View child) => Children.Add(child);
        public override IEnumerable<View> Descendants() => Children.SelectMany(child => child.Descendants()).Prepend(this);
    }

    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(XElement.Load(Host.AppFile("Resources", "layout", Host.ResourceName("Layout", resource) + ".xml")));
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement element)
        {
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().Single(type => type.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(type)));
            view.Context = context;
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = Host.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is Android.Widget.TextView text)
                text.Text = (string)element.Attribute(android + "text");
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }

    public class Window : Java.Lang.Object
    {
        public string Title { get; private set; }

        public void SetTitle(string title) => Title = title;
        /// <summary>
        /// Empty: the size is ignored, unlike Android, which lays the window out at the given width
        /// and height.
        /// </summary>
        public void SetLayout(int width, int height) { }
    }

    public class WindowManagerLayoutParams
    {
        public const int WrapContent = -2;
    }

    public enum Keycode { Back = 4 }

    public class KeyEvent : Java.Lang.Object { }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup { }

    public class TextView : View
    {
        public string Text { get; set; }
    }

    public class Button : TextView { }

    public class ImageButton : View { }

    public class ProgressBar : View
    {
        public int Progress { get; set; }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        /// <summary>A tap toggles the button, then raises Click.</summary>
        protected override void OnTap()
        {
            Checked = !Checked;
            base.OnTap();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton { }

    public class CheckBox : CompoundButton { }

    /// <summary>Its rows are its children, built by its adapter's GetView, and built again on NotifyDataSetChanged.</summary>
    public class ListView : ViewGroup
    {
        BaseAdapter adapter;

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                adapter.Changed = Fill;
                Fill();
            }
        }

        /// <summary>
        /// Builds every row, always with a null convertView, unlike Android's ListView, which
        /// builds only the visible rows and reuses old ones.
        /// </summary>
        void Fill()
        {
            Children.Clear();
            for (int i = 0; i < adapter.Count; i++)
                AddView(adapter.GetView(i, null, this));
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }
}
