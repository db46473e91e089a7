/*
 * Translates assignment attachments between data and business entities. It copies file size, path,
 * names and checksum, and recurses into the owning assignment and the attachment type through
 * their own ToBusinessEntity and ToDataEntity methods.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class AssignmentAttachmentTranslations
	{
		public static IAssignmentAttachment ToBusinessEntity(this Data.Contracts.Entities.IAssignmentAttachment entity)
		{
			if (entity == null) return null;

			return new Entities.AssignmentAttachment
			{
				EntityId = entity.EntityId.ToType<IAssignmentAttachment>(),
				Assignment = entity.Assignment.ToBusinessEntity(),
				FileSize = entity.FileSize,
				FilePath = entity.FilePath,
				Name = entity.Name,
				SystemName = entity.SystemName,
				CheckSumValue = entity.CheckSumValue,
				AssignmentAttachmentType = entity.AssignmentAttachmentType.ToBusinessEntity()
			};
		}

		public static Data.Contracts.Entities.IAssignmentAttachment ToDataEntity(this IAssignmentAttachment entity)
		{
			if (entity == null)
				return null;
			
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IAssignmentAttachment>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			// The related assignment and attachment type are always translated in full through
			// their ToDataEntity methods and are never reduced to Id-only stubs, because this
			// method has no loadAll switch.
			dataEntity.Assignment = entity.Assignment.ToDataEntity();
			dataEntity.FileSize = entity.FileSize;
			dataEntity.FilePath = entity.FilePath;
			dataEntity.Name = entity.Name;
			dataEntity.SystemName = entity.SystemName;
			dataEntity.CheckSumValue = entity.CheckSumValue;
			dataEntity.AssignmentAttachmentType = entity.AssignmentAttachmentType.ToDataEntity();
			return dataEntity;
		}
	}
}
