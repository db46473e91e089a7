/*
 * Backs the wizard page that lists in-progress service document queues so the user can pick one or
 * delete one. The constructor fetches the queues through the service proxy and keeps only those
 * whose document type has an entry in the master configuration. It then sorts them oldest first
 * and copies them into ServiceFiles. SelectedServiceFile holds the user's pick, which the page
 * validator requires. Deleting asks for confirmation in a modal dialog, then calls the service
 * with the queue's EntityId and removes the item from ServiceFiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DSMServiceDocuments.Common;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using DSMUtilities;
using VALTEMEX.Service.Proxy;    

namespace DSMServiceDocuments.ViewModel
{
    public class SelectInputFilePageViewModel : ServiceDocumentWizardViewModelBase
    {
		#region fields
		protected IProxyFactory Factory;
		#endregion
        /// <summary>
        /// Orders queues by DateCreated, earliest first. List.Sort is not stable, so queues with
        /// equal dates may come out in any order.
        /// </summary>
        private class SortAscendingCreationDateHelper : IComparer<IServiceDocumentQueue>
        {
            int IComparer<IServiceDocumentQueue>.Compare(IServiceDocumentQueue x, IServiceDocumentQueue y)
            {
                if (x.DateCreated > y.DateCreated) return 1;
                if (x.DateCreated < y.DateCreated) return -1;

                return 0;
            }
        }

        public ObservableCollection<IServiceDocumentQueue> ServiceFiles { get; set; }

        public IServiceDocumentQueue SelectedServiceFile { get; set; }


        public SelectInputFilePageViewModel()
        {
			// Get the list of service document queues that are still in progress
			List<IServiceDocumentQueue> serviceDocumentQueues = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>().Call(x => x.GetInprogressServiceDocumentQueues()).OrderByDescending(x => x.DateCreated).ToList();


            // Get the service documents that are configured on the ESG. This will make sure only the service documents defined in the ESG configuration are displayed in the DSM Service Documents application.
			var filteredServiceDocumentQueues = new List<IServiceDocumentQueue>();
            foreach (var serviceDocumentQueue in serviceDocumentQueues)
            {
				// A queue is kept only when the master configuration returns a non-null entry for
				// its document type's system name.
				if (ServiceDocumentConfigMgr.MasterConfiguration[serviceDocumentQueue.ServiceDocumentType.SystemName] != null)
                {
                    filteredServiceDocumentQueues.Add(serviceDocumentQueue);
                }
            }

            // sort items in ascending order by Date created
            filteredServiceDocumentQueues.Sort(new SortAscendingCreationDateHelper());

            ServiceFiles = new ObservableCollection<IServiceDocumentQueue>();			
            foreach (var serviceDocumentQueue in filteredServiceDocumentQueues)
            {
                ServiceFiles.Add(serviceDocumentQueue);
            }

			// Kept for DeleteFile, which creates its service proxy from this factory.
			Factory = DSMUtilities.Proxy.Current.Factory;
        }

		#region commands

		// Delete input file
		public ICommand DeleteFileCommand
        {
            get
            {
                // A new command is built on every get. Because the parameter is cast with "as",
                // anything that is not a queue arrives as null, and CanDeleteFile then rejects it.
                return new VALTEMEX.WPF.Core.DelegateCommand(document => DeleteFile(document as IServiceDocumentQueue));
            }
        }			

		#endregion

		private static bool CanDeleteFile(IServiceDocumentQueue svcFile)
        {
            return svcFile != null;
        }

		private void DeleteFile(IServiceDocumentQueue svcFile)
        {
            if (CanDeleteFile(svcFile))
            {
                ConfirmInputFileDeletion win = new ConfirmInputFileDeletion();
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                win.ShowDialog();

                // Nothing happens unless the user picked Delete. The service call runs before the
                // removal, so if it throws, the item stays in ServiceFiles.
                if (win.UserSelection == ConfirmInputFileDeletion.DeleteFileUserSelection.Delete)
                {
					Factory.CreateProxy<IServiceDocumentQueueProcess>().Call(x => x.DeleteServiceDocumentQueue(svcFile.EntityId));
                    ServiceFiles.Remove(svcFile);
                }
            }
        }

		public override string DisplayName
		{
			get
			{			
				return ServiceDocumentWizardPageTitle.SELECT_INPUT_FILE;
			}
		}
    }
}
