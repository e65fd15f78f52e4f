/*
 * List adapter that shows one checkbox per club. It also keeps the club flags, OneSignal tags and
 * SettingsManager.Indexes in step. Each tap on a checkbox sends or deletes that club's tag. It
 * then encodes the whole flag array back into Indexes.
 */
using Android.Content;
using Android.Widget;
using System;
using System.Text;
using Android.Views;
using LanleDex.TorbeZo.Data;
using Com.OneSignal.Abstractions;
using LanleDex.Core;
using LanleDex.Core.Utils;

namespace LanleDex.TorbeZo.Droid.Utils
{
    public class NotificationsListAdapter : BaseAdapter
    {
        string[] _notificationList { get; set; }
        bool[] _indexes { get; set; }
        Boolean _isEnabled { get; set; }
        public NotificationsListAdapter(string[] notificationsList, bool[] indexes)
        {
            _notificationList = notificationsList;
            // Whether checkboxes start enabled comes from the saved club switch. After that,
            // Enable and Disable control it.
            _isEnabled = SettingsManager.GetTopicsNotifications;

            if (indexes == null || indexes.Length == 0)
            {
                // With no saved flags, one false flag is created per club, so every checkbox
                // starts unchecked.
                _indexes = new bool[Constants.TOPICS_LIST.Length];
            }
            else
            {
                _indexes = indexes;
            }
        }

        /// <summary>
        /// _indexes and TOPICS_LIST_KEYS need at least this many entries, because GetView indexes
        /// both by position.
        /// </summary>
        public override int Count => _notificationList.Length;

        public override Java.Lang.Object GetItem(int position)
        {
            return _notificationList[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call instead of reusing convertView, so each row gets
            // exactly one Click handler.
            convertView = LayoutInflater.FromContext(parent.Context).Inflate(TorbeZo.Droid.Resource.Layout.notification_cell, null);

            convertView.FindViewById<TextView>(Resource.Id.label).Text = _notificationList[position];
            var checkBox = convertView.FindViewById<CheckBox>(Resource.Id.checkbox_button);
            if (_indexes != null)
            {
                checkBox.Checked = _indexes[position];
            }
            
            // Greys out the checkbox while the club switch is off.
            checkBox.Enabled = _isEnabled;

            checkBox.Click += (sender, e) =>
            {
                // position is captured by the closure, so the handler always acts on this row's
                // club.
                var key = Constants.TOPICS_LIST_KEYS[position];
                
                _indexes[position] = checkBox.Checked;
                if (checkBox.Checked)
                {
                    Com.OneSignal.OneSignal.Current.SendTag(key, key);
                }
                else
                {
                    Com.OneSignal.OneSignal.Current.DeleteTag(key);
                }
                // The full array is saved after each tap. The settings fragments decode it again
                // when the club switch changes.
                SettingsManager.Indexes = BoolStringConverter.Convert(_indexes);
                // Redraws the rows so they show the updated flags.
                NotifyDataSetChanged();
            };

            return convertView;
        }

        internal void Disable()
        {
            // Rebuilds the visible rows with their checkboxes disabled.
            _isEnabled = false;
            NotifyDataSetChanged();
        }

        internal void Enable()
        {
            _isEnabled = true;
            NotifyDataSetChanged();
        }
    }
}
