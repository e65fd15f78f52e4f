/*
 * Checks both settings dialogs against the push tags and stored settings. The global switch adds
 * or removes the "global" tag, and the topics switch enables the five club rows. Each checked row
 * adds its topic tag and sets its piece of the '|'-joined Indexes string. Turning topics off drops
 * the topic tags but keeps the row checks, so turning it back on restores them.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using Com.OneSignal;
using LanleDex.Core;
using LanleDex.TorbeZo.Droid;
using LanleDex.TorbeZo.Droid.Fragments;
using Xunit;

namespace LanleDex.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Rows are listed in layout order, so an index here matches the index Host.Check uses and
        /// the position of its piece in Indexes.
        /// </summary>
        static CheckBox[] Rows => Host.Dialog.Dialog.Content.Descendants().OfType<CheckBox>().ToArray();
        /// <summary>
        /// Sorting the keys keeps the comparisons free of dictionary order.
        /// </summary>
        static string[] Tags => OneSignal.Current.Tags.Keys.OrderBy(key => key).ToArray();

        [Fact]
        public void SettingsDialogSwitchesAndRowsKeepTagsAndSettings()
        {
            Phone.Launch();
            Host.Back();
            Host.Tap(Resource.Id.extraButton);
            Assert.IsType<SettingsFragment>(Host.Dialog);

            // Turning global off removes the "global" tag, the only one set at this point, and
            // stores false.
            Host.Tap(Resource.Id.switchGlobalNotification);
            Assert.False(SettingsManager.GetGlobalNotifications);
            Assert.Empty(Tags);
            Host.Tap(Resource.Id.switchGlobalNotification);
            Assert.Equal(new[] { "global" }, Tags);

            // Rows stay disabled until topics are on, so checking row 0 now must leave it
            // unchecked.
            Assert.All(Rows, row => Assert.False(row.Enabled));
            Host.Check(0);
            Assert.False(Rows[0].Checked);
            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.True(SettingsManager.GetTopicsNotifications);
            // Row 0 maps to "ensaios" and row 2 to "tech", giving the pieces True, False, True,
            // False, False.
            Host.Check(0);
            Host.Check(2);
            Assert.Equal(new[] { "ensaios", "global", "tech" }, Tags);
            Assert.Equal("True|False|True|False|False", SettingsManager.Indexes);

            // Topics off keeps row 2 checked while dropping its tag, and switching back on re-adds
            // the tags from the kept checks.
            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.Equal(new[] { "global" }, Tags);
            Assert.All(Rows, row => Assert.False(row.Enabled));
            Assert.True(Rows[2].Checked);
            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.Equal(new[] { "ensaios", "global", "tech" }, Tags);
            Host.Check(2);
            Assert.Equal(new[] { "ensaios", "global" }, Tags);
            Assert.Equal("True|False|False|False|False", SettingsManager.Indexes);

            Host.Tap(Resource.Id.btn_dismiss);
            Assert.Null(Host.Dialog);
        }

        [Fact]
        public void CompactDialogClubSwitchAndRows()
        {
            Phone.Launch();
            Assert.IsType<SmallerSettingsFragment>(Host.Dialog);
            // In the compact dialog the switch enables the same rows, and row 1 maps to
            // "desporto".
            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.All(Rows, row => Assert.True(row.Enabled));
            Host.Check(1);
            Assert.Equal(new[] { "desporto", "global" }, Tags);
            Assert.Equal("False|True|False|False|False", SettingsManager.Indexes);

            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.Equal(new[] { "global" }, Tags);
            Assert.All(Rows, row => Assert.False(row.Enabled));
            Host.Tap(Resource.Id.switchTopicsNotification);
            Assert.Equal(new[] { "desporto", "global" }, Tags);
            Host.Tap(Resource.Id.btn_dismiss);
            Assert.Null(Host.Dialog);
        }
    }
}
