// Stand-in for the host's SDK: the booking as the host hands it over, and the factory that holds
// the current booking and keeps every entry sent to the host.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Travelport.TravelData
{
    public enum SegmentType
    {
        RT
    }

    public class Segment
    {
        public SegmentType SegmentType { get; set; }
    }

    public class DueOrPaidSegment : Segment
    {
        public string Description { get; set; }
    }

    public class AirSegment
    {
        public DateTime StartDateTime { get; set; }
    }

    public class BookingFile
    {
        public string RecordLocator { get; set; }
        public DateTime CreationDate { get; set; }
        public List<AirSegment> AirSegments { get; set; } = new List<AirSegment>();
        [XmlArrayItem(typeof(Segment)), XmlArrayItem(typeof(DueOrPaidSegment))]
        public List<Segment> Segments { get; set; } = new List<Segment>();
        public List<string> ClientFileAssociations { get; set; } = new List<string>();

        public bool BookingFileContainsNoData
        {
            get { return RecordLocator == null && AirSegments.Count == 0 && Segments.Count == 0 && ClientFileAssociations.Count == 0; }
        }
    }
}

namespace Travelport.TravelData.Factory
{
    public class GalileoDesktopFactory
    {
        public BookingFile CurrentBookingFile { get; set; }
        public List<string> SentEntries { get; } = new List<string>();

        public BookingFile RetrieveCurrentBookingFile()
        {
            return CurrentBookingFile;
        }

        public void SendTerminalCommand(string entry)
        {
            SentEntries.Add(entry);
        }
    }
}
