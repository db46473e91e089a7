/*
 * Converts assignment statuses between data and business entities, copying identifier, code and
 * description. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class AssignmentStatusTranslations
	{
		public static IAssignmentStatus ToBusinessEntity(this Data.Contracts.Entities.IAssignmentStatus entity)
		{
			if (entity == null) return null;

			return new Entities.AssignmentStatus
			{
				EntityId = entity.EntityId.ToType<IAssignmentStatus>(),
				Code = entity.Code,
				Description = entity.Description,
			};
		}

		public static Data.Contracts.Entities.IAssignmentStatus ToDataEntity(this IAssignmentStatus entity)
		{
			if (entity == null)
				return null;

			// The container-resolved instance receives only the Id on its existing EntityId. Code
			// and Description are copied as they are, with no length limit or check.
			var dataEntity = Container.Current.Resolve<Data.Contracts.Entities.IAssignmentStatus>();
			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Code = entity.Code;
			dataEntity.Description = entity.Description;

			return dataEntity;
		}
	}
}
