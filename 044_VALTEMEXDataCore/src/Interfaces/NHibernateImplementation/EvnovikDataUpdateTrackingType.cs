using System;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    /// <summary>
    /// Row shape for the EvnovikDataUpdateTrackingList table-valued parameter.
    /// </summary>
    public class EvnovikDataUpdateTrackingType
    {
        public string CustomerLocationNumber { get; set; }
        public string DataType { get; set; }
        public int SequenceNumber { get; set; }
        public DateTime? TimeStamp { get; set; }
    }
}
