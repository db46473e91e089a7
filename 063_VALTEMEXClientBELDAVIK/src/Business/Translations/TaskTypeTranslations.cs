/*
 * Converts a task type between data and business forms, copying only the id and name, and returns
 * null for a null input in either direction.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TaskTypeTranslations
    {
        public static ITaskType ToBusinessEntity(this Data.Contracts.Entities.ITaskType entity)
        {
            if (entity == null)
                return null;

            TaskType data = new TaskType()
            {
                EntityId = entity.EntityId.ToType<ITaskType>(),
                Name = entity.Name
            };

            return data;
        }

        public static Data.Contracts.Entities.ITaskType ToDataEntity(this ITaskType entity)
        {
            if (entity == null)
                return null;

            // The data instance is resolved from the container, and its existing EntityId object
            // receives the id.
            var data = Container.Current.Resolve<Data.Contracts.Entities.ITaskType>();

            data.EntityId.Id = entity.EntityId.Id;
            data.Name = entity.Name;

            return data;
        }
    }
}
