// Stand-in for the host's SDK: the ready signal, the terminal events and the host command.
// The Raise and Enter methods are the host's side, used by the example and the tests.
using System;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData.Factory;

namespace Travelport.Smartpoint.Helpers.Core
{
    public class CoreHelperEventArgs : EventArgs
    {
    }

    public class TerminalEventArgs : EventArgs
    {
        public string TerminalEntry { get; set; }
    }

    public class TerminalCommunication
    {
        public event EventHandler<TerminalEventArgs> OnTerminalPreSend;
        public event EventHandler<TerminalEventArgs> OnTerminalPreResponse;
        public event EventHandler<TerminalEventArgs> OnTerminalResponse;

        /// <summary>
        /// Passes one typed entry through the three events in the host's order.
        /// </summary>
        public void Enter(string entry)
        {
            var e = new TerminalEventArgs { TerminalEntry = entry };
            OnTerminalPreSend?.Invoke(this, e);
            OnTerminalPreResponse?.Invoke(this, e);
            OnTerminalResponse?.Invoke(this, e);
        }
    }

    public class CoreHelper
    {
        public static CoreHelper Instance { get; set; } = new CoreHelper();

        public event EventHandler<CoreHelperEventArgs> OnSmartpointReady;

        public TerminalCommunication TerminalCommunication { get; } = new TerminalCommunication();

        public void RaiseSmartpointReady()
        {
            OnSmartpointReady?.Invoke(this, new CoreHelperEventArgs());
        }

        public void SendHostCommand(string command, TEControl terminal, bool showInTE)
        {
            ((GalileoDesktopFactory)terminal.Connection.CommunicationFactory).SendTerminalCommand(command);
        }
    }
}
