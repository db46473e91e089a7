/*
 * Translates service tasks between the data-layer interface and the business class; each task is
 * tied to a service event and a task type and has a time stamp, result and time span. Event and
 * TaskType go through their own conversions. In the data direction, loadAll decides whether they
 * are converted fully or replaced by key-only stubs from Container.Current.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceTaskTranslations
    {
        #region To Business Methods
        public static IServiceTask ToBusinessEntity(this DataEntities.IServiceTask entity)
        {
            if (entity == null)
                return null;

            return new ServiceTask()
            {
                EntityId = entity.EntityId.ToType<IServiceTask>(),
                Event = entity.Event.ToBusinessEntity(),
                TaskType = entity.TaskType.ToBusinessEntity(),
                TimeStamp = entity.TimeStamp,
                Result = entity.Result,
                TimeSpan = entity.TimeSpan,

             };
        }
        #endregion

        #region To Data Methods
        public static DataEntities.IServiceTask ToDataEntity(this IServiceTask entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IServiceTask>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            if (loadAll)
            {
                // A full conversion calls the service event translation with true, which in turn
                // fully converts that event's device and event type.
                returnEntity.Event = entity.Event.ToDataEntity(true);
                returnEntity.TaskType = entity.TaskType.ToDataEntity();
            }
            else
            {
                // In this branch Event and TaskType must be non-null, because their EntityId.Id is
                // read to fill the stubs.
                returnEntity.Event = Container.Current.Resolve<DataEntities.IServiceEvent>();
                returnEntity.Event.EntityId.Id = entity.Event.EntityId.Id;
                returnEntity.TaskType = Container.Current.Resolve<DataEntities.ITaskType>();
                returnEntity.TaskType.EntityId.Id = entity.TaskType.EntityId.Id;
            }
            returnEntity.TimeStamp = entity.TimeStamp;
            returnEntity.Result = entity.Result;
            returnEntity.TimeSpan = entity.TimeSpan;
            return returnEntity;
        }
        #endregion
    }
}
