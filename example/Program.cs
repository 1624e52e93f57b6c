using System;
using System.IO;
using System.Xml.Serialization;
using Travelport.AutoPNRRetention;
using Travelport.Smartpoint.Helpers.Core;
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Travelport.TravelData.Factory;

namespace Example
{
    /// <summary>
    /// Does the host's part over the stand-in in stubs/: starts the plug-in, sets the booking from
    /// the XML file named as the first argument, and passes each line of standard input through
    /// the terminal events.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            new Plugin().Execute();
            CoreHelper.Instance.RaiseSmartpointReady();
            foreach (var item in UIHelper.Instance.ToolsMenuItems)
            {
                Console.WriteLine("Tools menu: " + item.Header);
            }

            var factory = (GalileoDesktopFactory)UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory;
            using (var reader = File.OpenRead(args[0]))
            {
                factory.CurrentBookingFile = (BookingFile)new XmlSerializer(typeof(BookingFile)).Deserialize(reader);
            }

            string entry;
            while ((entry = Console.ReadLine()) != null)
            {
                int sent = factory.SentEntries.Count, shown = UIHelper.Instance.Messages.Count;
                CoreHelper.Instance.TerminalCommunication.Enter(entry);
                foreach (var command in factory.SentEntries.GetRange(sent, factory.SentEntries.Count - sent))
                {
                    Console.WriteLine("Sent to host: " + command);
                }
                foreach (var message in UIHelper.Instance.Messages.GetRange(shown, UIHelper.Instance.Messages.Count - shown))
                {
                    Console.WriteLine("Message: " + message);
                }
            }
        }
    }
}
