/*
 * Holds the technician id and the key/value metadata pairs that travel with an uploaded document's
 * manifest.
 */
using System.Collections.Generic;

namespace DSMServiceDocuments.DocumentTransfer.Manifest
{
    public class MetaData
    {
        public string TechnicianID { get; set; }

        public KeyValuePair<string, string>[] Map { get; set; }
    }
}
