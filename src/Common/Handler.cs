using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml;
using Travelport.AutoPNRRetention.Model;
using Travelport.AutoPNRRetention.ViewModels;
using Travelport.AutoPNRRetention.Views;
using Travelport.Smartpoint.Common;
using Travelport.Smartpoint.Helpers.Core;
using Travelport.Smartpoint.Helpers.PNR;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Factory = Travelport.TravelData.Factory;

namespace Travelport.AutoPNRRetention.Common
{
    /// <summary>
    /// Adds the retention line when a booking is created or ended, and owns the single settings
    /// window. The window fields are static, so every Handler shares one window.
    /// </summary>
    internal class Handler
    {
        #region Member

        private static ISmartDialogWindow spWindow;
        // Typed as object so that loading Handler loads no WPF type: ER and CM run without WPF.
        private static object csWindow;

        #endregion
        public Handler()
        {

        }

        /// <summary>
        /// This method is used to input command. This will handle the <TerminalEventArgs> that the plugin will take as input.
        /// </summary>
        /// <param name="e"></param>
        public void HandleInputCommand(TerminalEventArgs e)
        {
            // Only an exact "ER" matches, ignoring case; a longer entry such as "ER+" does not.
            if(e.TerminalEntry.Equals("ER", StringComparison.OrdinalIgnoreCase))
            {   
                if(Helper.IsLastBookedEnabled)
                {
                    // Refresh Booking file and send output
                    // Get updated booking file
                    BookingFile objBF = PnrHelper.Instance.RefreshCurrentBookingFile();
                    this.SendAutoRetention(objBF, true);
                }
            }
        }
        
        /// <summary>
        /// This method is used to handler <TerminalEventArgs> that the plugin will take as output
        /// </summary>
        /// <param name="e"></param>
        public void HandleResponseReceived(TerminalEventArgs e)
        {
            // Any entry starting with "CM" matches, ignoring case.
            if(e.TerminalEntry.StartsWith("CM", StringComparison.OrdinalIgnoreCase) && Helper.IsPNRCreationEnabled)
            { 
                BookingFile objBF = PnrHelper.Instance.RefreshCurrentBookingFile();
                this.SendAutoRetention(objBF, false);
            }
        }

        public void HandleOutputCommand(TerminalEventArgs e)
        {
        }

        /// <summary>
        /// This method will initialize the new window and will load the basic windows elements.
        /// </summary>
        public void StartWindow()
        {
            // Only one settings window exists at a time; a second menu click brings the open
            // window to the front.
            if (spWindow == null)
            {
                // Initialize CS Window
                spWindow = UIHelper.Instance.CreateNewSmartDialogWindow("SIMPLE_TEMPLATE_VIEW");

                // Setup Content UserControl and ViewModel
                csWindow = new PNRRetentionSettingsView { DataContext = new PNRRetentionSettingsViewModel() };
                spWindow.Content = csWindow;
                spWindow.SizeToContent = SizeToContent.WidthAndHeight;
                spWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                spWindow.Title = Properties.Resources.WINDOW_TITLE;
                spWindow.ResizeMode = ResizeMode.NoResize;

                // Variable to Control and avoid multiple windows. Used by Plugin Initialization
                spWindow.Closed += SpWindow_Closed;
                // This process environment variable is set here and in SpWindow_Closed, but
                // nothing shown reads it.
                Environment.SetEnvironmentVariable("csWindow", "Open");
                spWindow.Show();
            }
            else
            {
                spWindow.Activate();
            }
        }

        public void CloseWindow()
        {
            if (spWindow != null)
            {
                spWindow.Close();
            }
        }

        /// <summary>
        /// This method is used to destroy the window object on window close so that a new one can be created.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpWindow_Closed(object sender, EventArgs e)
        {
            // Unsubscribing and clearing both fields lets the next StartWindow build a fresh
            // window and view model, which reload the current settings.
            spWindow.Closed -= SpWindow_Closed;
            csWindow = null;
            spWindow = null;
            // The csWindow variable is used to control and avoid opening multiple windows. It is set when the window is loded and cleared when the window is closed.
            Environment.SetEnvironmentVariable("csWindow", "Closed");
        }

        /// <summary>
        /// This method fires an auto retention based on PNR Creration/Last Booking.
        /// Method prevents duplicate retention on the same BF, and only fires when Creation or Last Booking is Enabled.
        /// It handles Outgoing or Incoming Input which is determined by the flag  - IsFromER.
        /// </summary>
        /// <param name="BF"></param>
        /// <param name="IsFromER"></param>
        private void SendAutoRetention(BookingFile BF, bool IsFromER)
        {
            // The en-GB culture keeps month abbreviations in English, so the date reads like 05MAR
            // on any machine.
            CultureInfo cultureinfo = new CultureInfo("en-GB");
            // The conditions run in order and stop at the first false one, so a null or empty
            // booking never reaches the segment checks. The existing-retention check is what stops
            // a second line on the same booking.
            if (BF != null && !BF.BookingFileContainsNoData && !IsAlreadyRetentionAdded(BF) && IsPNRRetentionTriggered(BF, IsFromER))
            {
                int AddRetDays = this.CalculateRetentionDays(IsFromER);
                DateTime StartDate = this.CalculateStartDate(BF, IsFromER);
                // For example, a creation date of 1 Jan plus 337 days gives 4 Dec of that year.
                DateTime EndDate = StartDate.AddDays(AddRetDays);

                //Rule ensures we don't enter a date >11M 
                if (EndDate.Subtract(DateTime.Now).Days > 337)
                { EndDate = DateTime.Now.AddDays(337); }

                // ddMMM gives day and month with no year, for example 15JUN after ToUpper.
                string AddDate = EndDate.ToString("ddMMM", cultureinfo).ToUpper();
                // The description text must contain "KEEP PNR LIVE", because
                // IsAlreadyRetentionAdded looks for that text to spot an existing line.
                Helper.GetDesktopFactory().SendTerminalCommand("RT.T/" + AddDate + "*KEEP PNR LIVE");
                //Refresh the booking file after adding the RT.T
                PnrHelper.Instance.RefreshCurrentBookingFile();
            }
        }
        /// <summary>
        /// This method contains logic to determine the date the retention is counted from.
        /// </summary>
        /// <param name="BF"></param>
        /// <param name="IsFromER"></param>
        /// <returns></returns>
        private DateTime CalculateStartDate(BookingFile BF, bool IsFromER)
        {
            // Now is used when the booking has no air segments, in the ER case, or has no record
            // locator, in the CM case.
            DateTime StartDate = DateTime.Now;

            if(BF != null && !BF.BookingFileContainsNoData)
            {
                if(IsFromER)
                {
                    if(BF.AirSegments != null && BF.AirSegments.Count > 0)
                    {
                        // The latest air segment by start time is chosen, so the retention counts
                        // from the last flight.
                        AirSegment objAirSegment = BF.AirSegments.OrderByDescending(s => s.StartDateTime).ElementAt(0);
                        if(objAirSegment != null)
                        {
                            StartDate = objAirSegment.StartDateTime;
                        }
                    }
                }
                else
                {
                    // CreationDate is used only once a record locator exists.
                    if (BF.RecordLocator != null)
                    {
                        StartDate = BF.CreationDate;
                    }
                }
            }

            return StartDate;
        }
        /// <summary>
        /// This method contains logic to determine Retention Add Days.
        /// </summary>
        /// <param name="IsFromER"></param>
        /// <returns></returns>
        private int CalculateRetentionDays(bool IsFromER)
        {
            int AddRetDays = 180;
            if (IsFromER)
            {

                // An int's ToString is never empty, so the saved range is always used and the 90
                // and 360 fallbacks are never reached.
                if (!string.IsNullOrEmpty(Helper.LastBookedDateRange.ToString()))
                {
                    AddRetDays = Helper.LastBookedDateRange;
                }
                else
                {
                    //Default Setting is 3 Month
                    AddRetDays = (int)RententionDateRange.ThreeMonths;
                }
            }
            else
            {
                    if (!string.IsNullOrEmpty(Helper.PNRCreationDateRange.ToString()))
                {
                    AddRetDays = Helper.PNRCreationDateRange;
                }
                else
                {
                    //Default Setting is 12 Month
                    AddRetDays = (int)RententionDateRange.TwelveMonths;
                }
            }

            return AddRetDays;
        }
        /// <summary>
        /// This method will determine if the Outgoing / Incoming Commands are triggering retention.
        /// </summary>
        /// <param name="BF"></param>
        /// <returns></returns>
        private bool IsPNRRetentionTriggered(BookingFile BF, bool IsFromER)
        {
            if(IsFromER)
            {
                //Don't have any more criteria to implement the logic
                return true;
            }
            // CM triggers only when the booking has at least one client file association and
            // creation retention is enabled.
            if(BF != null && !BF.BookingFileContainsNoData && BF.ClientFileAssociations != null && BF.ClientFileAssociations.Count > 0)
            {
                if (Helper.IsPNRCreationEnabled)
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// This method determines if the current BF has a retention on it.
        /// </summary>
        /// <param name="BF"></param>
        /// <returns></returns>
        private bool IsAlreadyRetentionAdded(BookingFile BF)
        {
            bool Exists = false;

            if (BF != null && !BF.BookingFileContainsNoData && BF.Segments != null && BF.Segments.Count > 0)
            {
                // Only RT segments that are DueOrPaidSegment and whose description contains "KEEP
                // PNR LIVE" count. The match is case-sensitive.
                IEnumerable<Segment> objRetSegments = BF.Segments.Where(s => s.SegmentType == SegmentType.RT);
                if (objRetSegments != null && objRetSegments.Count() > 0)
                {
                    foreach (Segment ret in objRetSegments)
                    {
                        DueOrPaidSegment dp = ret as DueOrPaidSegment;
                        if (dp != null && !string.IsNullOrEmpty(dp.Description) && dp.Description.IndexOf("KEEP PNR LIVE") > -1)
                        {
                            Exists = true;
                            break;
                        }
                    }
                }
            }

            return Exists;
        }
        /// <summary>
        /// This method is used to populate the retention settings from the XML file (Defaults) Saved by the User.
        /// </summary>
        public void PopulateRetentionDateRange()
        {
            // These defaults apply when the file is missing, a column is missing, or a value fails
            // to parse. They are set first so that a bad field leaves its default in place.
            Helper.IsPNRCreationEnabled = false;
            Helper.PNRCreationDateRange = 337;
            Helper.IsLastBookedEnabled = true;
            Helper.LastBookedDateRange = 90;

            try
            {
                // This must be the same path that StoreSettingsInXML writes.
                string settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Travelport\\Smartpoint\\AutoPNRRetentionDefaults.xml";

                if (System.IO.File.Exists(settingsFilePath))
                {
                    DataSet doc = new DataSet();
                    doc.ReadXml(settingsFilePath);

                    if (doc != null && doc.Tables != null && doc.Tables.Count > 0 && doc.Tables.Contains("RetentionDateRange"))
                    {
                        DataTable dt = doc.Tables["RetentionDateRange"];

                        if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                        {
                            DataRow dr = dt.Rows[0];

                            #region Xml Column Checks and Values Assignment

                            // A missing IsPNRCreationEnabled column fails to parse, so creation
                            // retention keeps its default, off.
                            string IsPNRCreationEnabled = string.Empty;
                            bool tempPNRBool = true;

                            string PNRCreationDateRange = string.Empty;
                            if (dr.Table.Columns.Contains("PNRCreationDateRange"))
                            {
                                PNRCreationDateRange = dr["PNRCreationDateRange"].ToString();
                            }

                            int tempPNR;
                            string IsLastBookedEnabled = "true";
                            bool tempLastBookedBool = true;

                            string LastBookedDateRange = string.Empty;
                            if (dr.Table.Columns.Contains("LastBookedDateRange"))
                            {
                                LastBookedDateRange = dr["LastBookedDateRange"].ToString();
                            }

                            int tempLastBooked;

                            if (dt.Columns.Contains("IsPNRCreationEnabled"))
                            {
                                IsPNRCreationEnabled = dr["IsPNRCreationEnabled"].ToString();
                            }
                            if (Boolean.TryParse(IsPNRCreationEnabled, out tempPNRBool))
                            {
                                Helper.IsPNRCreationEnabled = tempPNRBool;
                            }

                            if (Int32.TryParse(PNRCreationDateRange, out tempPNR))
                            {
                                Helper.PNRCreationDateRange = tempPNR;
                            }

                            if (dt.Columns.Contains("IsLastBookedEnabled"))
                            {
                                IsLastBookedEnabled = dr["IsLastBookedEnabled"].ToString();
                            }
                            if (Boolean.TryParse(IsLastBookedEnabled, out tempLastBookedBool))
                            {
                                Helper.IsLastBookedEnabled = tempLastBookedBool;
                            }

                            if (Int32.TryParse(LastBookedDateRange, out tempLastBooked))
                            {
                                Helper.LastBookedDateRange = tempLastBooked;
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // "throw ex" resets the stack trace to this line, and any error still reaches the
                // host's ready handler.
                throw ex;
            }
        }
    }
}
