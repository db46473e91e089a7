/*
 * Converts versions between a string Name on the data side and a System.Version Name on the
 * business side, returning null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class VersionTranslations
	{
		public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IVersion ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IVersion entity)
		{
			if (entity == null)
				return null;

			// The System.Version constructor parses the string, so a null name throws
			// ArgumentNullException and text that is not two to four numeric components throws;
			// for example, "1.2.3" becomes version 1.2.3.
			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Version()
			{
				EntityId = entity.EntityId.ToType<Contracts.Entities.IVersion>(),
				Name = new System.Version(entity.Name)
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IVersion ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IVersion entity)
		{
			if (entity == null)
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IVersion manufacturer = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IVersion>();
			manufacturer.EntityId.Id = entity.EntityId.Id;
			// ToString writes back only the components that were defined, so "1.2.3" comes back as
			// "1.2.3".
			manufacturer.Name = entity.Name.ToString();

			return manufacturer;
		}
	}
}
