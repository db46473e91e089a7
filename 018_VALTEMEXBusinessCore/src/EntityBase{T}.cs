/*
 * Adds a typed identifier to entities and makes equality and hashing depend only on that
 * identifier's Id.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Business.Core
{
	public abstract class EntityBase<T> : EntityBase, IEntity<T> where T : IEntity<T>
	{
		protected EntityBase()
		{
			EntityId = new Identifier<T>();
		}

		public Identifier<T> EntityId { get; set; }

		public override bool Equals(object obj)
		{
			var newObj = obj as EntityBase<T>;
			// Equal only to another EntityBase<T> of the same T whose Id matches.
			return newObj != null &&
				   newObj.EntityId.Id == EntityId.Id;
		}

		public override int GetHashCode()
		{
			return EntityId.Id.GetHashCode();
		}
	}
}
