using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Printing {
    /// <summary>
    /// A page size/paper format, in hundredths of an inch
    /// </summary>
    [DataContract]
    public class PrinterPageSize {
        /// <summary>
        /// Paper name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }
    }
}
