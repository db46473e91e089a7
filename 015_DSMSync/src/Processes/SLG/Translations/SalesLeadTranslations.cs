/*
 * Extension methods that map a local sales lead and its attachments to the service data contracts,
 * returning null for a null entity.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.SLG.Translations
{
	internal static class SalesLeadTranslations
	{
		public static SalesLead ToServiceEntity(this ISalesLead entity)
		{
			if (entity == null)
			{
				return null;
			}
			// The type is sent as its code only, and the details are serialized to XML as the
			// concrete SalesLeadDetails type.
			SalesLead salesLead = new SalesLead
			{
				Type = entity.Type.Code,
				CustomerName = entity.CustomerName,
				CustomerState = entity.CustomerState,
				CustomerCity = entity.CustomerCity,
				CustomerPostalCode = entity.CustomerPostalCode,
				CreatedDate = entity.CreatedDate,
				AssignmentNumber = entity.AssignmentNumber,
				IsSynchronized = entity.IsSynchronized,
				SalesLeadXml = entity.Details.SerializeToXml<VALTEMEX.Client.BELDAVIK.Business.Entities.SalesLeadDetails>()
			};
			// When there are no attachments, the service entity's Attachments is left unset rather
			// than set to an empty array.
			if (entity.Attachments != null)
			{
				salesLead.Attachments = entity.Attachments.Select((ISalesLeadAttachment x) => x.ToServiceEntity()).ToArray();
			}
			return salesLead;
		}

		public static SalesLeadAttachment ToServiceEntity(this ISalesLeadAttachment entity)
		{
			if (entity == null)
			{
				return null;
			}
			return new SalesLeadAttachment
			{
				FileContent = entity.FileContent,
				FileName = entity.FileName
			};
		}
	}
}
