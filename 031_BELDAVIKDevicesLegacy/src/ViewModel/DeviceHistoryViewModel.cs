/*
 * Shows the service-event history of one device and lets the user request the document attached to
 * an event. The constructor loads the events through a service proxy, using the device's customer
 * location number and serial number. It wraps each event in a ServiceEventViewModel that keeps a
 * reference back to this view model. Each row's download command forwards to the parent's
 * DownloadFileCommand, whose DownloadFile chooses between a tool-specific file download and the
 * service document downloader, then shows a translated message.
 */
using VALTEMEX.Data.Core;
using System.Collections.ObjectModel;
using BELDAVIK.Devices.Legacy;
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.Devices.Legacy.ViewModel;
using BELDAVIK.WPF.Core;
using DSMApplication.Service;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using System;
using System.Windows.Input;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
	public class DeviceHistoryViewModel:DSMBaseViewModel
	{
		public LightDevice Device { get; set; }
		public ObservableCollection<ServiceEventViewModel> ServiceEvents { get; set; }

		public ICommand DownloadFileCommand
		{
			// A new command object is built on every read; rows call Execute on it directly with
			// themselves as the parameter.
			get { return new DelegateCommand<ServiceEventViewModel>(DownloadFile); }
		}

		public ICommand ExitCommand
		{
			get { return new DelegateCommand(() => { WPFWindowManager.Instance.CloseWindow(this); }); }
		}

		public DeviceHistoryViewModel(LightDevice device)
		{
			Device = device;
			var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
			ServiceEvents = new ObservableCollection<ServiceEventViewModel>();
			// With a null device no service call is made and ServiceEvents stays empty.
			if(device!=null)
				proxy.Call(x => x.GetServiceEventByCustomerLocationNumberAndSerialNumber(Device.CustomerLocationNumber, device.SerialNumber)).ForEach(x => { ServiceEvents.Add(new ServiceEventViewModel(this) { ServiceEvent = x }); });
		}

		private void DownloadFile(ServiceEventViewModel sevm)
		{
			var evt = sevm.ServiceEvent;
			// An event with no File does nothing and shows no message.
			if(!string.IsNullOrEmpty(evt.File))
			{
				string text;

				int index = evt.File.IndexOf("\\");
                // Without a DocumentLocation, File is read as "tool\name": for "ToolA\report.pdf"
                // the tool is "ToolA" and the file is "report.pdf". Only the first backslash
                // splits.
                if (string.IsNullOrEmpty(evt.DocumentLocation) && index >= 0)
				{
					string fileName = evt.File.ToString();
					string serviceTool = fileName.Substring(0, fileName.IndexOf("\\"));
					fileName = fileName.Substring(fileName.IndexOf("\\") + 1);
                    var toolEnum = serviceTool.GetValueFromNameOrDescription<DSMUtilities.ServiceTools>();
                    // The file name is passed as both arguments, and the early return skips the
                    // shared message below, so this branch shows its own message without this view
                    // model as owner.
                    ServiceAccess.GetCurrentArmService().DownloadSpecificFile(toolEnum.ToContract(), fileName, fileName);
					WPFMessageManager.Instance.DisplayMessage(TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCREQUESTED") + ": " + fileName, "");
					return;
				}
				else
				{
					// While offline no download is tried and only the offline message is set.
					if(!ServiceAccess.ConnectionLost)
					{
						string filePath = "";
						// On success the out parameter carries the local path, which is shown in
						// the message.
						if(DSMServiceDocuments.DocumentTransfer.ServiceDocumentDownloader.DownloadServiceDocument(evt.File, out filePath))
							text = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCREQUESTED") + ": " + filePath;
						else
							text = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCUMENT_NOT_AVAILABLE");
					}
					else text = TranslationFactory.Instance.TranslationSupport.GetText("MB_DEVICEHISTORY_SERVICEDOCUMENTREQUEST_OFFLINESTATUS");
				}
				WPFMessageManager.Instance.DisplayMessage(this, text, "");
			}
		}
	}

	public class ServiceEventViewModel : DSMBaseViewModel
	{
		private readonly DeviceHistoryViewModel _parent;
		public ServiceEventViewModel(DeviceHistoryViewModel parent)
		{
			_parent=parent;
		}

		public IServiceEvent ServiceEvent { get; set; }

		private ICommand _downloadFileCommand;
		/// <summary>
		/// Created once and cached; the parameter is the row whose event is downloaded.
		/// </summary>
		public ICommand DownloadFileCommand { get { return _downloadFileCommand ?? (_downloadFileCommand = new DelegateCommand<ServiceEventViewModel>(sevm=>_parent.DownloadFileCommand.Execute(sevm))); } }
	}
}
