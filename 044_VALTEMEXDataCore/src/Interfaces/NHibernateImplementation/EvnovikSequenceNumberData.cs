namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    /// <summary>
    /// Row shape for the EvnovikSequenceNumberDataList table-valued parameter.
    /// </summary>
    public class EvnovikSequenceNumberData
    {
        public string CustomerLocationNumber { get; set; }
        public int SequenceNumber { get; set; }
    }
}
