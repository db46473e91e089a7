/*
 * Declares the commands and flags a device-list view model exposes, so a view can bind device
 * actions such as adding, editing, showing history or linked devices, clearing the filter and
 * refreshing through ICommand.
 */
namespace BELDAVIK.Devices.Features.List
{
    using System.Windows.Input;

    public interface IHasDeviceActions
    {
        ICommand AddDevice { get; }
        ICommand EditDevice { get; }
        ICommand ShowDeviceHistory { get; }
        ICommand ShowLinkedDevices { get; }
        ICommand PrintCertificateWorksheet { get; }
        ICommand LaunchServiceDocWizard { get; }
        ICommand ClearFilter { get; }
        ICommand Refresh { get; }
        /// <summary>
        /// These two flags are read-only here, so their values come only from the implementing
        /// class.
        /// </summary>
        bool IsSap { get; }
        bool AllowPrintWorksheet { get; }
    }
}
