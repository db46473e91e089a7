/*
 * Holds one undeployed patch row read by PatchDeployment.GetAvailablePatchFiles and consumed by
 * PatcherViewModel.Patch.
 */
namespace ServiceToolManagerPatcher.Patching
{
    class PatchData
    {
        public string PatchFileName;
        public string PatchRelativePath;
        public string BatchFile;
        public bool AutoApply;
        public int SequenceNumber;
        public string PatchStoragePath;
        public string Version;

    }
}
