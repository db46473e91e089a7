/*
 * Translates technician tasks between the data-layer interface and the business class; each has a
 * name, file path, completion and error flags, a result and a type. Unlike the other translation
 * classes here it is public. Both directions return null for null, and there are no related
 * entities to convert.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class TechnicianTaskTranslations
    {
        #region To Business Methods
        public static ITechnicianTask ToBusinessEntity(this DataEntities.ITechnicianTask entity)
        {
            if (entity == null)
                return null;

            return new TechnicianTask()
            {
                EntityId = entity.EntityId.ToType<ITechnicianTask>(),
                FilePath = entity.FilePath,
                Complete = entity.Complete,
                Name = entity.Name,
                ErrorOccurred = entity.ErrorOccurred,
                Result = entity.Result,
                Type = entity.Type
            };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.ITechnicianTask ToDataEntity(this ITechnicianTask entity)
        {
            if (entity == null)
                return null;

            // The data object comes from Container.Current and must already hold an EntityId,
            // because only its Id is written.
            var returnEntity = Container.Current.Resolve<DataEntities.ITechnicianTask>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.Name = entity.Name;
            returnEntity.FilePath = entity.FilePath;
            returnEntity.Complete = entity.Complete;
            returnEntity.Name = entity.Name;
            returnEntity.ErrorOccurred = entity.ErrorOccurred;
            returnEntity.Result = entity.Result;
            returnEntity.Type = entity.Type;
            return returnEntity;
        }
        #endregion
    }
}
