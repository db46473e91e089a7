/*
 * Converts technician task records between the data contract and the business entity, copying the
 * id, name, file path, completion and error flags, result and type. Null converts to null in both
 * directions. Unlike the internal translation classes, this one is public.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class TechnicianTaskTranslations
    {
        /// <summary>
        /// There are no nested entities, so the business-bound copy needs no further translation
        /// calls and the data-bound one takes no loadAll flag.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITechnicianTask ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITechnicianTask entity)
        {
            if (entity == null)
                return null;

            return new TechnicianTask
                       {
                           EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITechnicianTask>(),
                           FilePath = entity.FilePath,
                           Complete = entity.Complete,
                           Name = entity.Name,
                           ErrorOccurred = entity.ErrorOccurred,
                           Result = entity.Result,
                           Type = entity.Type
                       };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITechnicianTask ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ITechnicianTask entity)
        {
            if (entity == null)
                return null;

            // The data instance is resolved from the container, and the id is written into its
            // existing EntityId before the other fields are set.
            var technicianTask = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITechnicianTask>();
            technicianTask.EntityId.Id = entity.EntityId.Id;
            technicianTask.Name = entity.Name;
            technicianTask.FilePath = entity.FilePath;
            technicianTask.Complete = entity.Complete;
            technicianTask.Name = entity.Name;
            technicianTask.ErrorOccurred = entity.ErrorOccurred;
            technicianTask.Result = entity.Result;
            technicianTask.Type = entity.Type;
            return technicianTask;
        }
    }
}
