/*
 * Base dialog for settings screens that holds the dismiss button, the switches, a list and a saved
 * old value for subclasses to fill in. Each time it resumes, it titles the dialog and sizes it to
 * its content. The global switch handler saves the new state and keeps a push-notification tag in
 * step with it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using LanleDex.Core;
using System;

namespace LanleDex.Droid.Utils.Custom
{
    public class BaseSettingsFragment : DialogFragment
    {
        public Button Button_Dismiss { get; set; }
        public Switch TopicsSwitch { get; set; }
        public Switch GlobalSwitch { get; set; }
        public bool OldValue { get; set; }
        public ListView List { get; set; }

        public override void OnResume()
        {
            // The window is set up before base.OnResume runs, and again on every resume.
            Dialog.Window.SetTitle("Definições");
            Dialog.Window.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
            base.OnResume();
        }

        public void Button_Dismiss_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only on managed disposal is the click handler detached, so the button no longer
            // calls back into this fragment.
            if (disposing)
            {
                Button_Dismiss.Click -= Button_Dismiss_Click;
            }
        }

        protected void GlobalCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            SettingsManager.GetGlobalNotifications = e.IsChecked;

            // The tag's key and its value are both the main channel name, so one constant both
            // adds and finds the tag.
            string tagName = SharedConstants.MAIN_CHANNEL;
            if (e.IsChecked)
            {
                Com.OneSignal.OneSignal.Current.SendTag(tagName, tagName);
            }
            else
            {
                Com.OneSignal.OneSignal.Current.DeleteTag(tagName);
            }
        }
    }
}
