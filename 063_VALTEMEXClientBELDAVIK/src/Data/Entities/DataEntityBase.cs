/*
 * Base for every entity here. It wraps a typed Identifier in a plain long Id and lets an entity
 * save itself through a session it is given.
 */
#region Using Statements
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public abstract class DataEntityBase<T> : IEntity where T : IEntity<T>
    {
        protected DataEntityBase()
        {
            // Starting at 0 means Id reads 0 until a value is assigned, instead of failing on a
            // null EntityId.
            EntityId = new Identifier<T>(0);
        }
        public virtual Identifier<T> EntityId { get; set; }
        public virtual long Id
        {
            get { return EntityId.Id; }
            // Writes into the existing Identifier, so it throws if EntityId has been set to null.
            set { EntityId.Id = value; }
        }

        public virtual long Save(IDataAccess session)
        {
            // Passes this entity to the given session and returns whatever that session's Save
            // returns.
            return session.Save(this);
        }
    }
}
