/*
 * Maps ServiceTask, stored under TaskID, to its parent ServiceEvent through ServiceEventID and to
 * a TaskType, with its own timestamp, time span and result.
 */
using System;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceTaskMap : ClassMap<Entities.ServiceTask>
    {
        public ServiceTaskMap()
        {
            Id(x => x.Id).Column("TaskID");
            References<Entities.ServiceEvent>(x => x.Event).Column("ServiceEventID");
            References<Entities.TaskType>(x => x.TaskType).Column("TaskTypeID");
            Map(x => x.TimeStamp);
            Map(x => x.TimeSpan);
            Map(x => x.Result);
        }
    }
}
