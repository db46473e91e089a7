/*
 * Converts model types and models between the data-contract and business-entity forms, and each
 * direction returns null for null input. Model conversions call the manufacturer, model type,
 * family and status translations for their nested parts. Data entities are resolved from the
 * container before their fields are filled. ToDataEntity for models either translates the nested
 * parts in full or, when loadAll is false, builds bare references that carry only the nested
 * identifiers.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
	internal static class ModelTypeTranslations
	{
		public static IModelType ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType entity)
		{
			if (entity == null)
				return null;

			return new VALTEMEX.Client.BELDAVIK.Business.Entities.ModelType()
			{
				EntityId = entity.EntityId.ToType<IModelType>(),
				Name = entity.Name,
				Localizations = entity.Localizations?.Select(loc =>
				{
					return new VALTEMEX.Client.BELDAVIK.Business.Entities.ModelTypeLocalization()
					{
						Language = LanguageTranslations.ToBusinessEntity(loc.Language),
						Description = loc.Description
					};
				}).ToList<IModelTypeLocalization>() ?? new List<IModelTypeLocalization>()
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelType entity)
		{
			if (entity == null)
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType modelType = VALTEMEX.Core.Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType>();
			// The same null-to-empty rule holds toward the data side, where the list is typed to
			// the concrete data localization class.
			modelType.Localizations = entity.Localizations?.Select(loc =>
			{
				return new VALTEMEX.Client.BELDAVIK.Data.Entities.ModelTypeLocalization()
				{
					Language = LanguageTranslations.ToDataEntity(loc.Language),
					Description = loc.Description
				};
			}).ToList<VALTEMEX.Client.BELDAVIK.Data.Entities.ModelTypeLocalization>() ?? new List<VALTEMEX.Client.BELDAVIK.Data.Entities.ModelTypeLocalization>();

			modelType.EntityId.Id = entity.EntityId.Id;
			modelType.Name = entity.Name;

			return modelType;
		}
	}

	internal static class ModelTranslations
	{
		public static IModel ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel entity)
		{
			if (entity == null)
				return null;

			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Model()
			{
				EntityId = entity.EntityId.ToType<IModel>(),
				ServerId = entity.ServerId,
				Name = entity.Name,
				Manufacturer = entity.Manufacturer.ToBusinessEntity(),
				ProductHierarchy = entity.ProductHierarchy,
				MaterialDescription = entity.MaterialDescription,
				ModelType = entity.ModelType.ToBusinessEntity(),
				Family = entity.Family.ToBusinessEntity(),
				SAPDefined = entity.SAPDefined,
				Status = entity.Status.ToBusinessEntity(),
				IsGeneric = entity.IsGeneric,
				Approved = entity.Approved
			};
		}

		public static IModel ToBusinessEntityLight(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel entity)
		{
			if (entity == null)
				return null;

			// The light form translates model type and status but leaves Manufacturer, Family,
			// ProductHierarchy, MaterialDescription, SAPDefined and IsGeneric at their defaults.
			return new VALTEMEX.Client.BELDAVIK.Business.Entities.Model()
			{
				EntityId = entity.EntityId.ToType<IModel>(),
				ServerId = entity.ServerId,
				Name = entity.Name,
				ModelType = entity.ModelType.ToBusinessEntity(),
				Status = entity.Status.ToBusinessEntity(),
				Approved = entity.Approved
			};
		}

		public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModel entity, bool loadAll)
		{
			if (entity == null)
				return null;

			VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel model = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModel>();
			model.EntityId.Id = entity.EntityId.Id;
			model.ServerId = entity.ServerId;
			model.Name = entity.Name;
			model.ProductHierarchy = entity.ProductHierarchy;
			model.MaterialDescription = entity.MaterialDescription;
			model.SAPDefined = entity.SAPDefined;
			model.IsGeneric = entity.IsGeneric;
			model.Approved = entity.Approved;

			// With loadAll true each nested part is translated completely, and a null part becomes
			// null through its own translation.
			if(loadAll)
			{
				model.Manufacturer = entity.Manufacturer.ToDataEntity();
				model.ModelType = entity.ModelType.ToDataEntity();
				model.Family = entity.Family.ToDataEntity();
				model.Status = entity.Status.ToDataEntity();
			}
			else
			{
				// With loadAll false each nested part is a fresh container-resolved entity holding
				// only the Id. Manufacturer and ModelType are read without a null check, so both
				// must be set, while a null Family leaves model.Family unassigned.
				model.Manufacturer = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IManufacturer>();
				model.Manufacturer.EntityId.Id = entity.Manufacturer.EntityId.Id;
				model.ModelType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType>();
				model.ModelType.EntityId.Id = entity.ModelType.EntityId.Id;

				if(entity.Family != null)
				{
					model.Family = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFamily>();
					model.Family.EntityId.Id = entity.Family.EntityId.Id;
				}
				model.Status = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStatus>();
				// The business Status is cast to its integer value to serve as the status Id; for
				// example, a Status whose underlying value is 3 gives a status entity with Id 3.
				model.Status.EntityId.Id = (int)entity.Status;
			}

			return model;
		}
	}
}
