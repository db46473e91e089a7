using SAP.Supportability;
using SAP.Supportability.Logging;
using Xunit;

// The tests share the one SupportabilityFacade; they run one after another so that a test's log destination is not
// changed under it by another test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sap.Tests
{
    internal static class MonoLogging
    {
        /// <summary>
        /// The Console destination (DataVault's static constructor sets it) writes through Kernel32's
        /// OutputDebugString, which does not exist under Mono on Linux: tests keep the log on the file system only.
        /// </summary>
        public static void FileSystemOnly()
        {
            SupportabilityFacade.Instance.ClientLogManager.SetLogDestination(ClientLogDestinations.FileSystem);
        }
    }
}
