using System.Windows;
using System.Windows.Controls;
using Travelport.Smartpoint.Controls;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Factory = Travelport.TravelData.Factory;

namespace Travelport.AutoPNRRetention.Common
{
    /// <summary>
    /// Process-wide settings and wrappers over the host UI. The four setting fields are written by
    /// PopulateRetentionDateRange and by saves from the settings dialog.
    /// </summary>
    internal static class Helper
    {

        #region Code to Utilize Settings

        /// <summary>
        /// This variable is used to control flow and identify if retention should be added after PNR Creation.
        /// </summary>
        public static bool IsPNRCreationEnabled;
        /// <summary>
        /// This variable is used to store the number of days to add when PNR Creation is Enabled.
        /// </summary>
        public static int PNRCreationDateRange;

        /// <summary>
        /// This variable is used to control flow and identify if retention should be added after Last Booked.
        /// </summary>
        public static bool IsLastBookedEnabled;

        /// <summary>
        /// This variable is used to store the number of days to add when Last Booked is Enabled.
        /// </summary>
        public static int LastBookedDateRange;

        /// <summary>
        /// This variable is used as a global variable to hold the instance of the Hanlder object.
        /// </summary>
        public static Handler GlobalHandler { get; set; }

        /// <summary>
        /// This property is used to determine if a retention has already been added.
        /// </summary>
        public static bool IsRetentionAlreadyAdded { get; set; }
        #endregion

        /// <summary>
        /// This method is used to get an instance of the Galileo Factory.
        /// </summary>
        /// <returns></returns>
        public static Factory.GalileoDesktopFactory GetDesktopFactory()
        {
          // Returns null when the connection's factory is not a GalileoDesktopFactory, and
          // SendAutoRetention dereferences the result without checking.
          return UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory as Factory.GalileoDesktopFactory;
        }

        /// <summary>
        /// This method will return the current booking file object.
        /// </summary>
        /// <returns></returns>
        public static BookingFile GetBookingFile()
        {
            BookingFile objBF = null;
            Factory.GalileoDesktopFactory objFactory = UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory as Factory.GalileoDesktopFactory;

            if (objFactory != null)
            {
                // Returns null when no factory of this type is available.
                objBF = objFactory.RetrieveCurrentBookingFile();
            }

            return objBF;
        }

        /// <summary>
        /// This method will send a string to Core C# to provide output in TE.
        /// </summary>
        /// <param name="msg"></param>
        public static void SendTerminalOutput(string msg, bool addSOM = true)
        {
            UIHelper.Instance.AddMessageInTerminal(msg, UIHelper.Instance.CurrentTEControl, addSOM);
        }

        /// <summary>
        /// This method will send a command in Plugin. It is a wrapper over the Core C# SendHostCommand.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="showInTE"></param>
        public static void SendTerminalCommand(string command, bool showInTE = true)
        {
            Smartpoint.Helpers.Core.CoreHelper.Instance.SendHostCommand(command, UIHelper.Instance.CurrentTEControl, showInTE);
        }

        /// <summary>
        /// This method will show a pop up error message for user validation.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="seconds"></param>
        public static void ShowPopup(string msg, int seconds = 10)
        {
            UIHelper.Instance.ShowPopup(msg, seconds);
        }

        /// <summary>
        /// Adds the settings entry to the Tools menu. It must run after GlobalHandler is set,
        /// otherwise the item gets no click action.
        /// </summary>
        public static void AddMenuItem()
        {
           

                var smartMenuItem = new SmartMenuItem();
                smartMenuItem.Header = "PNR Retention Default Settings";
                
                if (GlobalHandler != null)
                {
                    // Clicking the item opens or focuses the settings window, then writes an empty
                    // message to the terminal.
                    smartMenuItem.Click += (s, e) => { GlobalHandler.StartWindow(); Helper.SendTerminalOutput(string.Empty, true); };
                }
                UIHelper.Instance.SetMenuItemInToolsMenu(smartMenuItem, UIHelper.Instance.CurrentSmartpointUserControl);
           
        }


    }
}
