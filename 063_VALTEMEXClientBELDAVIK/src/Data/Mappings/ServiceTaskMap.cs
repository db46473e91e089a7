/*
 * Maps ServiceTask, linking each task to its service event through ServiceEventID and to its task
 * type through TaskTypeID. The other properties map to columns of the same name.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceTaskMap : ClassMap<ServiceTask>
    {
        public ServiceTaskMap()
        {
            Id(x => x.Id).Column("TaskID");
            References(x => x.Event).Column("ServiceEventID");
            References(x => x.TaskType).Column("TaskTypeID");
            Map(x => x.TimeStamp);
            Map(x => x.TimeSpan);
            Map(x => x.Result);

        }
    }
}
