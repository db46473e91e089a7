/*
 * Lookup entity holding only a name. ServiceTask refers to it as its TaskType.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TaskType : DataEntityBase<ITaskType>, ITaskType
    {
        public virtual string Name { get; set; }
    }
}
