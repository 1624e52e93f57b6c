using System;
using System.Linq;
using Travelport.AutoPNRRetention.Common;
using Travelport.Smartpoint.Common;
using Travelport.Smartpoint.Helpers.Core;
using Travelport.TravelData;

namespace Travelport.AutoPNRRetention
{
    [SmartPointPlugin(Developer = "Sample Developer", Company = "Example Vendor", Description = "Adds RT.T based on PNR Creation / Last Booked Date", Version = "1.2", Id = "2cfe3d17-ab16-43bd-b678-203af763e978", Build = "5.1")]
    public class Plugin : HostPlugin
    {
        private Travelport.AutoPNRRetention.Common.Handler handler;

        /// <summary>
        /// Subscribing to the ready event is the only setup done here; settings, menu and terminal
        /// hooks wait until the host signals it is ready.
        /// </summary>
        public override void Execute()
        {
            
            CoreHelper.Instance.OnSmartpointReady += OnSmartpointReady;
            handler = new Handler();
        }

        private void OnSmartpointReady(Object sender, CoreHelperEventArgs e)
        {
            // Call handler to poulate Default Retention Date Range
            handler.PopulateRetentionDateRange();
            // GlobalHandler must be set before AddMenuItem, because the menu click handler is
            // attached only when GlobalHandler is not null.
            Helper.GlobalHandler = this.handler;                        
            Helper.AddMenuItem();
            CoreHelper.Instance.TerminalCommunication.OnTerminalPreSend += OnTerminalPreSend;
            CoreHelper.Instance.TerminalCommunication.OnTerminalPreResponse += OnTerminalPreResponse;
            // Added this to fix cryptic activity which kept displaying the data from command and data from timer even when these two events are disjoint completely (just an UI update).
            CoreHelper.Instance.TerminalCommunication.OnTerminalResponse += TerminalCommunication_OnTerminalResponse;
        }

        /// <summary>
        /// A CM entry is acted on here, after its response arrives, so the refreshed booking file
        /// already carries the host's reply.
        /// </summary>
        private void TerminalCommunication_OnTerminalResponse(object sender, TerminalEventArgs e)
        {
            handler.HandleResponseReceived(e);
        }

        /// <summary>
        /// An ER entry is acted on here, before it is sent to the host.
        /// </summary>
        private void OnTerminalPreSend(object sender, TerminalEventArgs e)
        {
            handler.HandleInputCommand(e);
        }
        private void OnTerminalPreResponse(object sender, TerminalEventArgs e)
        {
            handler.HandleOutputCommand(e);
        }


    }
}
