/*
 * Converts service tool entities between data and business contracts, carrying the id, Name,
 * PatchMessage and PatchReady; null maps to null in both directions.
 */
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceToolTranslations
    {
		public static IServiceTool ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTool entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new Entities.ServiceTool
			{
				EntityId = entity.EntityId.ToType<IServiceTool>(),
				Name = entity.Name,
				PatchMessage = entity.PatchMessage,
				PatchReady = entity.PatchReady
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTool ToDataEntity(this IServiceTool entity)
		{
			if (entity == null)
			{
				return null;
			}

			// The resolved data entity must come with an EntityId object, because only its Id is
			// written; the patch fields are copied without interpretation.
			var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTool>();

			dataEntity.EntityId.Id = entity.EntityId.Id;
			dataEntity.Name = entity.Name;
			dataEntity.PatchMessage = entity.PatchMessage;
			dataEntity.PatchReady = entity.PatchReady;

			return dataEntity;
		}
	}
}
