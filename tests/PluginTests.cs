using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Travelport.AutoPNRRetention;
using Travelport.AutoPNRRetention.ViewModels;
using Travelport.Smartpoint.Helpers.Core;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Travelport.TravelData.Factory;
using Xunit;

// The settings and the host stand-in are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Travelport.AutoPNRRetention.Tests
{
    /// <summary>
    /// Each test starts the plug-in as the host does, over the stand-in, with a settings folder of
    /// its own (XDG_CONFIG_HOME; MONO_IOMAP=all maps the code's backslashes to folders).
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by Start; it is null until then, so Enter needs a Start first.
        /// </summary>
        private GalileoDesktopFactory factory;

        public PluginTests()
        {
            // File.WriteAllText does not create folders, so SaveSettings needs this one to exist.
            Directory.CreateDirectory(Path.Combine(folder, "Travelport", "Smartpoint"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The dialog's save writes here too: the file exists after a successful save and is absent
        /// after a rejected one.
        /// </summary>
        private string SettingsFile
        {
            get { return Path.Combine(folder, "Travelport", "Smartpoint", "AutoPNRRetentionDefaults.xml"); }
        }

        /// <summary>
        /// Writes a single RetentionDateRange with the four values; SaveSettings(true, 150, false,
        /// 90) turns creation retention on at 150 days and last-booked retention off.
        /// </summary>
        private void SaveSettings(bool creation, int creationDays, bool lastBooked, int lastBookedDays)
        {
            File.WriteAllText(SettingsFile, "<RetentionDateRanges><RetentionDateRange>"
                + "<IsPNRCreationEnabled>" + creation + "</IsPNRCreationEnabled><PNRCreationDateRange>" + creationDays + "</PNRCreationDateRange>"
                + "<IsLastBookedEnabled>" + lastBooked + "</IsLastBookedEnabled><LastBookedDateRange>" + lastBookedDays + "</LastBookedDateRange>"
                + "</RetentionDateRange></RetentionDateRanges>");
        }

        private void Start(BookingFile booking)
        {
            // Fresh instances drop the handlers, menu items and messages of an earlier Start, so
            // an entry reaches only this plug-in.
            CoreHelper.Instance = new CoreHelper();
            UIHelper.Instance = new UIHelper();
            new Plugin().Execute();
            CoreHelper.Instance.RaiseSmartpointReady();
            factory = (GalileoDesktopFactory)UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory;
            // The new UIHelper brings a new factory whose SentEntries is empty; later changes to
            // this same booking object are seen without another Start.
            factory.CurrentBookingFile = booking;
        }

        /// <summary>
        /// Returns the live list, so it holds everything sent since Start, not only what this entry
        /// sent.
        /// </summary>
        private List<string> Enter(string entry)
        {
            CoreHelper.Instance.TerminalCommunication.Enter(entry);
            return factory.SentEntries;
        }

        private static string Line(DateTime date)
        {
            // Only day and month appear, in British English and upper case: 5 March gives
            // "RT.T/05MAR*KEEP PNR LIVE", so the time of day does not matter.
            return "RT.T/" + date.ToString("ddMMM", new CultureInfo("en-GB")).ToUpper() + "*KEEP PNR LIVE";
        }

        private static BookingFile Booking(params int[] flightDays)
        {
            // Created three days ago, with one air segment per day offset in the given order and
            // no other segments.
            return new BookingFile
            {
                RecordLocator = "K7QX2M",
                CreationDate = DateTime.Now.AddDays(-3),
                AirSegments = flightDays.Select(d => new AirSegment { StartDateTime = DateTime.Now.AddDays(d) }).ToList(),
                ClientFileAssociations = { "ACME TRAVEL" }
            };
        }

        [Fact]
        public void ErSendsLineFromLatestAirSegmentPlusDefaultNinetyDays()
        {
            // The latest flight, 40 days ahead, is not last in the list; expected is 40 + 90 = 130
            // days from now.
            var booking = Booking(10, 40, 25);
            Start(booking);

            Assert.Equal(new[] { Line(booking.AirSegments[1].StartDateTime.AddDays(90)) }, Enter("ER"));
        }

        [Fact]
        public void ReadySignalReadsSavedSettingsAndAddsToolsMenuItem()
        {
            SaveSettings(false, 337, true, 30);
            var booking = Booking(10);
            Start(booking);

            Assert.Equal("PNR Retention Default Settings", UIHelper.Instance.ToolsMenuItems.Single().Header);
            // Nothing is sent for CM while creation retention is off.
            Assert.Empty(Enter("CM"));
            Assert.Equal(new[] { Line(booking.AirSegments[0].StartDateTime.AddDays(30)) }, Enter("ER"));

            // A saved file without the creation column keeps creation retention off.
            File.WriteAllText(SettingsFile, "<RetentionDateRanges><RetentionDateRange><LastBookedDateRange>30</LastBookedDateRange></RetentionDateRange></RetentionDateRanges>");
            Start(booking);
            Assert.Empty(Enter("CM"));
        }

        [Fact]
        public void CmSendsLineFromCreationDatePlusCreationDays()
        {
            SaveSettings(true, 150, false, 90);
            var booking = Booking(10);
            Start(booking);

            // CM counts from the creation date three days back, so 150 days lands 147 days ahead.
            Assert.Empty(Enter("ER"));
            Assert.Equal(new[] { Line(booking.CreationDate.AddDays(150)) }, Enter("CM"));
        }

        [Fact]
        public void SettingsDialogShowsSavesAndAppliesSettings()
        {
            var booking = Booking(10);
            Start(booking);
            var viewModel = new PNRRetentionSettingsViewModel();
            // With no settings file the dialog starts on last-booked retention at 90 days; the
            // option lists end at 337 and 180 days.
            Assert.True(viewModel.IsLastBookedSelected && viewModel.IsLastBookedEnabled);
            Assert.False(viewModel.IsPNRCreationSelected || viewModel.IsPNRCreationEnabled);
            Assert.Equal("90", viewModel.LastBookedRetentionRange.ItemValue);
            Assert.Equal("337 Days", viewModel.ObjPNRCreationDate.Last().ItemText);
            Assert.Equal("180 Days", viewModel.ObjLastBookedTravelDate.Last().ItemText);

            // Selecting creation retention clears and disables the last-booked choice.
            viewModel.IsPNRCreationSelected = true;
            Assert.False(viewModel.IsLastBookedSelected || viewModel.IsLastBookedEnabled);
            Assert.True(viewModel.IsPNRCreationEnabled);
            viewModel.PNRCreationRetentionRange = viewModel.ObjPNRCreationDate.Single(i => i.ItemValue == "200");
            viewModel.SaveCommand.Execute(null);

            Assert.True(File.Exists(SettingsFile));
            Assert.Equal(new[] { "Saved Successfully!" }, UIHelper.Instance.Messages);
            // The save takes effect at once: 200 days from the creation date is 197 days ahead.
            Assert.Equal(new[] { Line(booking.CreationDate.AddDays(200)) }, Enter("CM"));

            // After a restart the saved file gives the same line, and a new view model reloads 200
            // Days.
            Start(booking);
            Assert.Equal(new[] { Line(booking.CreationDate.AddDays(200)) }, Enter("CM"));
            Assert.Equal("200 Days", new PNRRetentionSettingsViewModel().PNRCreationRetentionRange.ItemText);
        }

        [Fact]
        public void NoLineForEmptyBookingOrOneThatKeepsPnrLive()
        {
            Start(new BookingFile());
            Assert.Empty(Enter("ER"));

            var booking = Booking(10);
            // An RT segment that already keeps the PNR live blocks the ER line; other RT text
            // swapped in on the same booking lets one through.
            booking.Segments.Add(new DueOrPaidSegment { SegmentType = SegmentType.RT, Description = "T/05MAR*KEEP PNR LIVE" });
            Start(booking);
            Assert.Empty(Enter("ER"));

            booking.Segments[0] = new DueOrPaidSegment { SegmentType = SegmentType.RT, Description = "T/05MAR*CALL CLIENT" };
            Assert.Single(Enter("ER"));
        }

        [Fact]
        public void OnlyExactErInAnyCaseTriggers()
        {
            Start(Booking(10));

            Assert.Empty(Enter("ER+"));
            Assert.Single(Enter("er"));
        }

        [Fact]
        public void CmNeedsClientFileAndCreationOn()
        {
            var booking = Booking(10);
            Start(booking);
            Assert.Empty(Enter("CM"));

            SaveSettings(true, 150, false, 90);
            // Even with creation retention on, a booking without client file associations sends
            // nothing for CM.
            booking.ClientFileAssociations.Clear();
            Start(booking);
            Assert.Empty(Enter("CM"));
        }

        [Fact]
        public void DateCountsFromTodayWithoutAirSegmentOrRecordLocatorAndIsCapped()
        {
            // With no air segment the count starts today: 90 days ahead.
            Start(Booking());
            Assert.Equal(new[] { Line(DateTime.Now.AddDays(90)) }, Enter("ER"));

            // 300 + 90 = 390 days is held to 337 days from today.
            Start(Booking(300));
            Assert.Equal(new[] { Line(DateTime.Now.AddDays(337)) }, Enter("ER"));

            // Without a record locator, CM counts 20 days from today rather than from the creation
            // date.
            SaveSettings(true, 20, false, 90);
            var booking = Booking(10);
            booking.RecordLocator = null;
            Start(booking);
            Assert.Equal(new[] { Line(DateTime.Now.AddDays(20)) }, Enter("CM"));
        }

        [Fact]
        public void SaveWithNoRangeShowsInvalidEntryAndWritesNoFile()
        {
            Start(Booking(10));
            var viewModel = new PNRRetentionSettingsViewModel();
            viewModel.LastBookedRetentionRange = null;
            viewModel.SaveCommand.Execute(null);

            Assert.Equal(new[] { "Invalid Entry!" }, UIHelper.Instance.Messages);
            Assert.False(File.Exists(SettingsFile));
        }
    }
}
