/*
 * Runs as a step of the assignment wizard workflow, with Order 2; SalesLeadCreator uses 3. Unless
 * the assignment is out of territory, it fetches each serviced device, proposed changes included.
 * It stamps the device with the current time and the signed-in user's name, saves it, and then
 * broadcasts a device-list refresh.
 */
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
using System.Linq;
using System.Windows;
using BELDAVIK.EVNOVIK.Messages;
using DSMUtilities;
using GalaSoft.MvvmLight.Messaging;

namespace BELDAVIK.EVNOVIK.Workflow
{
    public class DeviceUpdater : IWorkflowItem<AssignmentWizardViewModel>
    {
        public int Order => 2;

        public void Run(AssignmentWizardViewModel assignmentWizardViewModel)
        {
            if (!assignmentWizardViewModel.Confirmation.IsOutOfTerritory)
            {
                var userInfo = Utilities.GetUserInformation();
                var proxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();

                // Devices not marked Serviced are left untouched.
                foreach (var they in assignmentWizardViewModel.Confirmation.Devices.Where(d => d.Serviced))
                {
                    // A device not found returns null and is skipped without error.
                    var device = proxy.Call(x => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(they.Details.CustomerLocationNumber, they.Details.SerialNumber));

                    if (device != null)
                    {
                        device.LastMaintenanceDate = DateTime.Now;
                        // For example, FirstName "Ann" and LastName "Lee" give "Ann Lee".
                        device.LastMaintenanceTechnician = string.Format("{0} {1}", userInfo.FirstName, userInfo.LastName);
                        proxy.Call(x => x.AddUpdateDevice(device, false));
                    }
                }

                // Sent even when no device was updated, but not for out-of-territory assignments.
                Messenger.Default.Send(new RefreshDeviceListMessage());
            }
        }
    }
}
