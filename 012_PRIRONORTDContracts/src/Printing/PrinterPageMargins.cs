using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// Page margins, in hundredths of an inch
    /// </summary>
    [DataContract]
    public class PrinterPageMargins {
        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Right { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Bottom { get; set; }
    }
}
