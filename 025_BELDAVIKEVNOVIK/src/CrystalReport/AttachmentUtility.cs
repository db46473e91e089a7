/*
 * Builds an attachment file name by joining category, assignment, technician and a zero-padded
 * running number.
 */
namespace BELDAVIK.EVNOVIK.CrystalReport
{
    public static class AttachmentUtility
    {
        public static string GetFileName(DocumentCategory category, string assignmentId, string technicianSapId, int runningNumber, string extension)
        {
            // No dot is inserted before the extension; a running number of 7 becomes 07, while 123
            // stays 123.
            return $"{category}_{assignmentId}_{technicianSapId}_{runningNumber:00}{extension}";
        }
    }
}
