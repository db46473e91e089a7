/*
 * Keys for the printout-definition sync messages; each begins with SyncMainKey's value, followed
 * by a suffix for start, end, progress or general error.
 */
namespace DSMSync.Processes.StiPrintoutDefinition
{
    public static class PrintoutDefTranslationKeys
    {
        public const string SyncStart = "SYNC_PRINTOUTDEF_START";
        public const string SyncEnd = "SYNC_PRINTOUTDEF_END";
        public const string SyncMainKey = "SYNC_PRINTOUTDEF";
        public const string SyncProgress = "SYNC_PRINTOUTDEF_PROGR";
        public const string SyncGeneralError = "SYNC_PRINTOUTDEF_GENERALERROR";
    }
}
