/*
 * Turns the contact changes not yet synced in the local store into service ContactChange objects,
 * uploads them in batches through the in-field automation service, and afterwards flags their
 * assignments as synced. GetDataToSend fills two lists that MarkSentItemsAsProcessed later reads,
 * so the list must be built before the marking step runs. Each new build clears both lists first.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMApplication.Service.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.InFieldAutomation
{
	internal class ContactChangeUploadProcess : NegotiableDataUploadProcess<IInFieldAutomationService, List<ContactChange>, ContactChange>
	{
		/// <summary>
		/// Holds the last built list, and the ids of its changes, so MarkSentItemsAsProcessed can
		/// tell which assignments and changes were sent.
		/// </summary>
		private readonly List<ContactChange> _contactChangeList;
		private readonly List<long> _contactChangeIds;

		public ContactChangeUploadProcess(int startBatchSize, int maxNegotiationAttempts) : base(startBatchSize, maxNegotiationAttempts, ServiceLifeStyle.NoCache)
		{
			_contactChangeList = new List<ContactChange>();
			_contactChangeIds = new List<long>();
		}

		public override ProcessTypes ProcessType => ProcessTypes.ContactChangeUpload;

		protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
		{
			ProcessTypes.AssignmentDownload
		};

		protected override SyncProcess SyncProcessType => SyncProcess.ContactChange;

		protected override bool VerifyCountOnStart => false;

		protected override void CallWebService(IInFieldAutomationService service, IEnumerable<ContactChange> batchToSend)
		{
			CompressedMessage<IList<ContactChange>> message = new CompressedMessage<IList<ContactChange>>(batchToSend.ToList());
			message.DecompressData();
			service.SendContactFunctions(message, DSMUtilities.Utilities.ConfigurationData.UserName);
		}

		protected override List<ContactChange> GetDataToSend()
		{
			// Both lists are cleared together, so the ids always describe exactly the changes in
			// the list that is returned and sent.
			_contactChangeList.Clear();
			_contactChangeIds.Clear();
			foreach (IContactChange navItem in Proxy.Current.Factory.CreateProxy<IContactChangeProcess>().Call((IContactChangeProcess x) => x.GetNotSyncedContactChanges()))
			{
				// TechnicianNumber comes from the configured user name rather than from the stored
				// change, and GenderCode stays null when the change has no gender.
				ContactChange contactChange = new ContactChange
				{
					AssignmentNumber = navItem.AssignmentNumber,
					ContactEmail = navItem.ContactEmail,
					ContactJobTitle = navItem.ContactJobTitle,
					ContactFirstName = navItem.ContactFirstName,
					ContactLastName = navItem.ContactLastName,
					ContactPhone = navItem.ContactPhone,
					ContactID = navItem.ContactID,
					TechnicianNumber = DSMUtilities.Utilities.ConfigurationData.UserName,
					WorkAddressId = navItem.WorkAddressId,
					Language = navItem.Language,
					GenderCode = navItem.Gender?.Code,
					ContactTitle = navItem.ContactTitle
				};
				// Each function of the change is flattened to its code and description, and a
				// change with no functions gets an empty list rather than a null one.
				contactChange.Functions = new List<ContactFunction>();
				foreach (IContactChange_Function function in navItem.Functions)
				{
					contactChange.Functions.Add(new ContactFunction
					{
						Code = function.Function.Code,
						Description = function.Function.Description
					});
				}
				_contactChangeList.Add(contactChange);
				// The entity id is stored in step with the list, so the marking step can tell the
				// changes that were sent from ones recorded later.
				_contactChangeIds.Add(navItem.EntityId.Id);
			}
			return _contactChangeList;
		}

		protected override void MarkSentItemsAsProcessed()
		{
			Proxy.Current.Factory.CreateProxy<IContactChangeProcess>().Call(delegate(IContactChangeProcess x)
			{
				// The store marks by assignment number only, so an assignment with a change recorded
				// after the list was built is left unmarked: its changes are all sent again next time,
				// the new one with them, instead of the new one being flagged without being sent.
				var changedSince = x.GetNotSyncedContactChanges().Where(c => !_contactChangeIds.Contains(c.EntityId.Id)).Select(c => c.AssignmentNumber);
				// For example, if changes 1 and 2 for assignment A100 and change 3 for A200 were
				// sent, and change 4 for A200 appeared since, changedSince is {A200}. Only A100 is
				// then marked, and Distinct keeps A100 from being passed twice.
				x.MarkContactChangeAsSynced(_contactChangeList.Select((ContactChange g) => g.AssignmentNumber).Distinct().Except(changedSince).ToList());
			});
		}
	}
}
