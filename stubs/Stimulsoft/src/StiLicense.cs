// Stand-in for the Stimulsoft report renderer's Stimulsoft.Base (not served here): only the licence
// key holder that PRIRONOR.StiReports sets before any report is created. It renders nothing, makes
// no key and checks none; the key given by the caller is kept as it is.
namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        /// <summary>
        /// The licence key the application registers for the report engine.
        /// </summary>
        public static string Key { get; set; }
    }
}
