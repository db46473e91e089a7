namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Converts service tasks, each with its parent event and task type.
    /// </summary>
    internal static class ServiceTaskTranslations
    {
        #region Methods

        /// <summary>
        /// Translates this <paramref name="entity"/> into the belonging business entity.
        /// </summary>
        /// <param name="entity">The entity that should be translated.</param>
        /// <returns>The belonging business entity.</returns>
        public static IServiceTask ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTask entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new ServiceTask
            {
                EntityId = entity.EntityId.ToType<IServiceTask>(),
                Event = entity.Event.ToBusinessEntity(),
                TaskType = entity.TaskType.ToBusinessEntity(),
                TimeStamp = entity.TimeStamp,
                Result = entity.Result,
                TimeSpan = entity.TimeSpan
            };
        }

        /// <summary>
        /// Translates this business <paramref name="entity"/> into the belonging data entity.
        /// </summary>
        /// <param name="entity">The business entity that should be translated.</param>
        /// <param name="loadAll">A value indicating whether all sub entities should be loaded.</param>
        /// <returns>The belonging data entity.</returns>
        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTask ToDataEntity(this IServiceTask entity, bool loadAll)
        {
            if (entity == null)
            {
                return null;
            }

            var dataEntity = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTask>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            if (loadAll)
            {
                // Passing true forwards the full conversion to the event, so its device and event
                // type are converted in full as well.
                dataEntity.Event = entity.Event.ToDataEntity(true);
                dataEntity.TaskType = entity.TaskType.ToDataEntity();
            }
            else
            {
                // Without loadAll, the event and task type become new container instances that
                // hold only the identifier.
                dataEntity.Event = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceEvent>();
                dataEntity.Event.EntityId.Id = entity.Event.EntityId.Id;
                dataEntity.TaskType = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ITaskType>();
                dataEntity.TaskType.EntityId.Id = entity.TaskType.EntityId.Id;
            }

            dataEntity.TimeStamp = entity.TimeStamp;
            dataEntity.Result = entity.Result;
            dataEntity.TimeSpan = entity.TimeSpan;

            return dataEntity;
        }

        #endregion
    }
}
