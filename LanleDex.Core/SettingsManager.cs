using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace LanleDex.Core
{
	/// <summary>
	/// This is the Settings static class that can be used in your Core solution or in any
	/// of your client applications. All settings are laid out the same exact way with getters
	/// and setters. 
	/// </summary>
    public static class SettingsManager
    {
		private const string SettingsKey = "settings_key";
		private const string IS_FIRST_LAUNCH = "is_first_launch";
		private const string TOPICS_LIST = "topics_list";
		private const string SELECTED_INDEX = "selected_index";
		private const string TOPICS_NOTIFICATIONS = "notifications";
		private const string GLOBAL_NOTIFICATIONS = "global_notifications";
		private const string INDEXES = "indexes";

		private static readonly string SettingsDefault = string.Empty;

		/// <summary>
		/// Every property reads and writes through CrossSettings.Current, so the platform's
		/// preference store backs each value.
		/// </summary>
		static ISettings AppSettings
		{
			get { return CrossSettings.Current; }
		}

		#region Setting Constants

		public static string GeneralSettings
		{
			get	{ return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault); }
			set { AppSettings.AddOrUpdateValue (SettingsKey, value); }
		}


		public static bool IsFirstLaunch
		{
			// Defaults to true, so a fresh install reads as first launch until something stores
			// false.
			get	{ return AppSettings.GetValueOrDefault(IS_FIRST_LAUNCH, true); }
			set { AppSettings.AddOrUpdateValue (IS_FIRST_LAUNCH, value); }
		}

		public static bool GetTopicsNotifications
		{
			get	{ return AppSettings.GetValueOrDefault(TOPICS_NOTIFICATIONS, false); }
			set { AppSettings.AddOrUpdateValue (TOPICS_NOTIFICATIONS, value); }
		}

		public static bool GetGlobalNotifications
		{
			// Global notifications default to on, while topic notifications above default to off.
			get	{ return AppSettings.GetValueOrDefault(GLOBAL_NOTIFICATIONS, true); }
			set { AppSettings.AddOrUpdateValue (GLOBAL_NOTIFICATIONS, value); }
		}

		public static string Indexes
		{
			// Returns null when nothing has been stored yet. BoolStringConverter.ConvertBack maps
			// that to an empty array.
			get	{ return AppSettings.GetValueOrDefault(INDEXES, null); }
			set { AppSettings.AddOrUpdateValue (INDEXES, value); }
		}

		#endregion
    }
}
