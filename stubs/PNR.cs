// Stand-in for the host's SDK: the refresh returns the current factory's booking.
using Travelport.Smartpoint.Helpers.UI;
using Travelport.TravelData;
using Travelport.TravelData.Factory;

namespace Travelport.Smartpoint.Helpers.PNR
{
    public class PnrHelper
    {
        public static PnrHelper Instance { get; } = new PnrHelper();

        public BookingFile RefreshCurrentBookingFile()
        {
            return ((GalileoDesktopFactory)UIHelper.Instance.CurrentTEControl.Connection.CommunicationFactory).RetrieveCurrentBookingFile();
        }
    }
}
