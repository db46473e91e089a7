/*
 * Converts client service events and service tasks into their server data contracts. Each
 * converter returns null when its input is null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using System;

namespace DSMSync.Processes.Data.Translations
{
    static class ServiceEventTranslations
    {
        /// <summary>
        /// Converts an event to service event.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Service event object</returns>
        public static ServiceEvent ToServiceEntity(this IServiceEvent entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Device, its server id and the event type must all be present: reading Value throws
            // when there is no server id, and the event type is sent by Name only.
            return new ServiceEvent
            {
                ServerId = entity.ServerId,
                DeviceServerId = entity.Device.ServerId.Value,
                DocumentLocation = entity.DocumentLocation,
                EventType = entity.EventType.Name,
                File = entity.File,
                Result = entity.Result,
                SequenceNumber = entity.SequenceNumber,
                TimeStamp = entity.TimeStamp,
                TechnicianId = entity.TechnicianId
            };
        }

        /// <summary>
        /// Converts a task to service event object.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Service event object</returns>
        public static ServiceTask ToServiceEventServiceEntity(this IServiceTask entity)
        {
            // Despite its name, this method returns a ServiceTask contract.
            if (entity == null)
            {
                return null;
            }

            // The task type must be set, because only its Name is sent. The time span and
            // timestamp are copied without conversion.
            return new ServiceTask
            {
                Result = entity.Result,
                TaskType = entity.TaskType.Name,
                TimeSpan = entity.TimeSpan,
                TimeStamp = entity.TimeStamp
            };
        }
    }
}
