/*
 * Builds a reduced settings dialog with only the club alerts switch and the club checkbox list. It
 * looks up the global switch but never sets its text, its state or a handler. Selections are
 * stored as one flag per club in SettingsManager.Indexes and decoded by BoolStringConverter. The
 * flags line up by position with Constants.TOPICS_LIST_KEYS. Turning the club switch on saves the
 * setting, sends a OneSignal tag for every selected club and enables the checkboxes. Turning it
 * off saves the setting, deletes those tags and disables the checkboxes. The adapter handles taps
 * on single checkboxes and writes the flags back itself.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Format;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using System.Collections.Generic;
using LanleDex.TorbeZo.Data;
using Com.OneSignal.Abstractions;
using LanleDex.Core;
using LanleDex.Core.Utils;
using LanleDex.Droid.Utils.Custom;
using LanleDex.TorbeZo.Droid.Activities;
using LanleDex.Droid.Utils;
using LanleDex.TorbeZo.Droid.Utils;
using AlertDialog = Android.App.AlertDialog;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace LanleDex.TorbeZo.Droid.Fragments
{
    public class SmallerSettingsFragment : BaseSettingsFragment
    {
        public ListView ClubList { get; private set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(TorbeZo.Droid.Resource.Layout.fragment_settingssmaller, container, true);

            TopicsSwitch = view.FindViewById<Switch>(Resource.Id.switchTopicsNotification);
            GlobalSwitch = view.FindViewById<Switch>(Resource.Id.switchGlobalNotification);
            // The initial value is applied before the handler below is attached, so it triggers no
            // tag calls.
            TopicsSwitch.Checked = SettingsManager.GetTopicsNotifications;
            TopicsSwitch.Text = "Alertas de clubes";
            



            // Records the club switch state as it was when the dialog opened.
            OldValue = TopicsSwitch.Checked;

            TopicsSwitch.CheckedChange += (sender, e) =>
            {
                // The switch value is saved before any tags are built.
                SettingsManager.GetTopicsNotifications = e.IsChecked;
                var keys = Constants.TOPICS_LIST_KEYS;
                // The flags are decoded fresh on each toggle, so they include any checkbox changes
                // the adapter has stored since the dialog opened.
                var indexes = BoolStringConverter.ConvertBack(SettingsManager.Indexes);


                // ClubList is only assigned later in this method; the handler reads it when a
                // toggle happens, after setup is complete.
                var notificationAdapter = (NotificationsListAdapter)ClubList.Adapter;
                if (e.IsChecked)
                {
                    var dic = new Dictionary<string, string>();
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        if (indexes[i])
                        {
                            // Each selected club becomes a tag whose key and value are the same
                            // string, for example k2:k2.
                            dic.Add(keys[i], keys[i]);
                        }
                    }


                    // The SendTags call is skipped when no club is selected.
                    if (dic.Count > 0)
                    {
                        OneSignal.Current.SendTags(dic);
                        
                    }
                    notificationAdapter.Enable();

                }
                else
                {
                    // Collects the same keys that switching on would send, so turning the switch
                    // off and on again restores the same tags.
                    var tags = new List<string>();
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        if (indexes[i])
                        {
                            tags.Add(keys[i]);
                        }
                    }

                    if (tags.Count > 0)
                    {
                        OneSignal.Current.DeleteTags(tags);
                        
                    }

                    // The checkboxes are greyed out, but the stored flags are kept for later.
                    notificationAdapter.Disable();

                }
            };
            Button_Dismiss = view.FindViewById<Button>(Resource.Id.btn_dismiss);
            Button_Dismiss.Click += Button_Dismiss_Click;

            ClubList = view.FindViewById<ListView>(Resource.Id.listview);
            // Positions in TOPICS_LIST and in the decoded flags must line up with
            // TOPICS_LIST_KEYS.
            ClubList.Adapter = new NotificationsListAdapter(Constants.TOPICS_LIST, BoolStringConverter.ConvertBack(SettingsManager.Indexes));

            return view;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            
        }

        public override void OnResume()
        {
            base.OnResume();
            // Sets the dialog title each time the fragment resumes.
            Dialog.Window.SetTitle("Ativar alertas de clubes");
        }
    }
}
