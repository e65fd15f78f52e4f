/*
 * Builds the settings dialog, which has a breaking-news alerts switch, a club alerts switch and a
 * list of club checkboxes. Each switch starts from its SettingsManager value.
 * SettingsManager.Indexes stores one selection flag per club as a string, and BoolStringConverter
 * decodes it. The flags line up by position with Constants.TOPICS_LIST (display names) and
 * TOPICS_LIST_KEYS (tag keys). When the club switch changes, its value is saved and the selected
 * clubs' OneSignal tags are sent or deleted. The checkbox list is then enabled or disabled. Taps
 * on single checkboxes are handled by the list adapter.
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
    public class SettingsFragment : BaseSettingsFragment
    {
        public ListView ClubList { get; private set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
           
            var view = inflater.Inflate(TorbeZo.Droid.Resource.Layout.fragment_settings, container, true);

            TopicsSwitch = view.FindViewById<Switch>(Resource.Id.switchTopicsNotification);
            GlobalSwitch = view.FindViewById<Switch>(Resource.Id.switchGlobalNotification);
            GlobalSwitch.Text = "Alertas de última hora";
            TopicsSwitch.Text = "Alertas de clubes";

         

            // The switches are set before any handler is attached, so loading the saved values
            // sends no tags.
            TopicsSwitch.Checked = SettingsManager.GetTopicsNotifications;
            GlobalSwitch.Checked = SettingsManager.GetGlobalNotifications;

            // Records the club switch state at the moment the dialog opens.
            OldValue = TopicsSwitch.Checked;

            GlobalSwitch.CheckedChange += GlobalCheckedChanged;

            TopicsSwitch.CheckedChange += (sender, e) =>
            {
                // The new switch value is persisted first, so the saved setting is updated even
                // when no club is selected.
                SettingsManager.GetTopicsNotifications = e.IsChecked;
                var keys = Constants.TOPICS_LIST_KEYS;
                // Indexes is read again on every toggle because the adapter writes it back after
                // each checkbox tap.
                var indexes = BoolStringConverter.ConvertBack(SettingsManager.Indexes);

               
                // ClubList is assigned further down; the handler reads it only when it fires, and
                // by then OnCreateView has run.
                var notificationAdapter = (NotificationsListAdapter)ClubList.Adapter;
                if (e.IsChecked)
                {
                    var dic = new Dictionary<string, string>();
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        if (indexes[i])
                        {
                            // The tag key and value are both the club key. For example, flags
                            // [true, false, true] with keys k0, k1, k2 send {k0:k0, k2:k2}. Add
                            // throws if a key repeats.
                            dic.Add(keys[i], keys[i]);
                        }
                    }


                    // When no club is selected, no OneSignal call is made.
                    if (dic.Count > 0)
                    {
                        OneSignal.Current.SendTags(dic);
                        
                    }
                    notificationAdapter.Enable();

                }
                else
                {
                    // Only the selected clubs' tags are removed, and Indexes is left unchanged, so
                    // switching back on sends the same set again.
                    var tags = new List<string>();
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        if (indexes[i])
                        {
                            tags.Add(keys[i]);
                        }
                    }

                    if(tags.Count > 0)
                    {
                        OneSignal.Current.DeleteTags(tags);
                        
                    }

                    notificationAdapter.Disable();

                }
            };


            
            Button_Dismiss = view.FindViewById<Button>(Resource.Id.btn_dismiss);
            Button_Dismiss.Click += Button_Dismiss_Click;

            ClubList = view.FindViewById<ListView>(Resource.Id.listview);
            // The adapter shows the names from TOPICS_LIST and starts its checkboxes from the
            // saved flags.
            ClubList.Adapter = new NotificationsListAdapter(Constants.TOPICS_LIST, BoolStringConverter.ConvertBack(SettingsManager.Indexes));

            return view;

        }

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume. This relies on the fragment being shown as a dialog, so that
            // Dialog is set.
            Dialog.Window.SetTitle("Ativar alertas de clubes");
        }
    }
}
