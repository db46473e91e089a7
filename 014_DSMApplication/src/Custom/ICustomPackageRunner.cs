/*
 * Hooks package runs onto a sync monitor's completion event and unhooks them.
 */
using DSMSync;

namespace DSMApplication.Custom
{
    internal interface ICustomPackageRunner
    {
        void Attach(SyncMonitorViewModel vm);
        void Detach();
    }
}
