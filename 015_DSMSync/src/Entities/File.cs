/*
 * Describes one file to sync: service tool, local and server paths, on-demand and download flags,
 * and sequence number.
 */
namespace DSMSync.Entities
{
    public class File
    {
        public DSMUtilities.ServiceTools ServiceTool { get; set; }
        public string LocalPath { get; set; }
        public string FullServerPath { get; set; }
        public bool OnDemand { get; set; }
        public bool DownloadFile { get; set; }
        public int SequenceNumber { get; set; }
    }
}
