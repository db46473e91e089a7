/*
 * Builds the data behind a device history view: the constructor sets a localized title, keeps the
 * given device and, only when that device is not null, loads its service events through an
 * IServiceEventProcess proxy. The events are looked up by the device customer's location number
 * and the device serial number. If the device is null, ServiceEvents stays null. The DownloadFile
 * command takes one service event and does nothing when its File is empty. Otherwise it either
 * requests a file from the current service, named by a prefix in File, or downloads the document,
 * and then shows a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.WPF.Core;
using DSMApplication.Service.StorageModels;
using DSMApplication.Service.V1;
using DSMServiceDocuments.DocumentTransfer;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using Microsoft.Practices.ServiceLocation;
using BELDAVIK.Core;
using VALTEMEX.Business.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Service.Proxy;
using DSMUtilities;
using DSMServiceDocuments;
using DSMApplication.Service;
using DSMApplication.Service.Utilities;

namespace BELDAVIK.Devices.Features.History
{
    public class DeviceHistoryViewModel : ViewModel
    {
        public DeviceHistoryViewModel(DeviceModel device)
        {
            Title = TranslationSupport.GetText("DEVICE_HISTORY");
            Device = device;

            var serviceEventService = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
            if (device != null)
            {
                // Expects device.Customer to be set, because it is read without a check; ToList
                // copies the proxy result into a list held by ServiceEvents.
                ServiceEvents = serviceEventService.Call(x => x.GetServiceEventByCustomerLocationNumberAndSerialNumber(device.Customer.CustomerLocationNumber, device.SerialNumber)).ToList();
            }

            // The command parameter s is read without a null check, so the binding must pass a
            // service event.
            DownloadFile = new DelegateCommand<IServiceEvent>(s =>
            {
                if (!string.IsNullOrEmpty(s.File))
                {
                    // Ordinal search for the first backslash; IndexOf returns -1 when there is
                    // none, so a plain file name never takes the first branch.
                    var backslashPosition = s.File.IndexOf("\\", StringComparison.Ordinal);

                    if (string.IsNullOrEmpty(s.DocumentLocation) && backslashPosition >= 0)
                    {
                        var file = s.File.ToString();
                        // Splits only at the first backslash: "ToolA\sub\doc.pdf" gives the
                        // service name "ToolA" and the file "sub\doc.pdf".
                        var armServiceName = file.Substring(0, file.IndexOf("\\", StringComparison.Ordinal));
                        file = file.Substring(file.IndexOf("\\", StringComparison.Ordinal) + 1);

                        var serviceTool = armServiceName.GetValueFromNameOrDescription<DSMUtilities.ServiceTools>();

                        //The user is requesting a specific service document for this service event
                        var serviceWrapper = ServiceAccess.GetCurrentArmService();
                        // The same relative file name is passed as both file arguments.
                        serviceWrapper.DownloadSpecificFile(serviceTool.ToContract(), file, file);
                        WPFMessageManager.Instance.DisplayMessage(TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCREQUESTED") + ": " + file);
                    }
                    else
                    {
                        string messageBoxText;

                        // When the connection is lost, no download is attempted and only the
                        // offline message is shown.
                        if (!ServiceAccess.ConnectionLost)
                        {
                            // Filled by the downloader's out parameter and used only in the
                            // success message.
                            string fileDownloaded;

                            //user would like to try to download the document
                            if (ServiceDocumentDownloader.DownloadServiceDocument(s.File, out fileDownloaded))
                            {
                                messageBoxText = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCREQUESTED") + ": " + fileDownloaded;
                            }
                            else
                            {
                                messageBoxText = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCUMENT_NOT_AVAILABLE");
                            }
                        }
                        else
                        {
                            //No internet connection
                            messageBoxText = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCUMENTREQUEST_OFFLINESTATUS");
                        }

                        WPFMessageManager.Instance.DisplayMessage(this, messageBoxText);
                    }
                }
            });
        }

        /// <summary>
        /// Set only in the constructor, so the device can be null when the view model was built
        /// without one.
        /// </summary>
        public DeviceModel Device { get; private set; }

        /// <summary>
        /// Holds null when no device was given, and a list of the fetched events otherwise.
        /// </summary>
        public IList<IServiceEvent> ServiceEvents { get; private set; }

        /// <summary>
        /// Created once in the constructor and bound to the document download action.
        /// </summary>
        public ICommand DownloadFile { get; private set; }
    }
}
