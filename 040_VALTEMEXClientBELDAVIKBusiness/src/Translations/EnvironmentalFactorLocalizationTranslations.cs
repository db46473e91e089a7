/*
 * Builds a business environmental factor localization from its data entity, translating the
 * language and the factor through their own methods. This file offers no reverse direction, and a
 * null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class EnvironmentalFactorLocalizationTranslations
	{
		public static IEnvironmentalFactorLocalization ToBusinessEntity(this Data.Contracts.Entities.IEnvironmentalFactorLocalization entity)
		{
			if (entity == null) return null;

			return new Entities.EnvironmentalFactorLocalization
			{
				EntityId = entity.EntityId.ToType<IEnvironmentalFactorLocalization>(),
				Language = entity.Language.ToBusinessEntity(),
				EnvironmentalFactor = entity.EnvironmentalFactor.ToBusinessEntity(),
				Description = entity.Description
			};
		}
	}
}
