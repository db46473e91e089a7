/*
 * Wraps a list of entities so they can be enumerated and validated as one unit, merging every
 * entity's result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Business.Core
{
	public class EntityCollection : IEnumerable<EntityBase>, IValidate
	{
		private readonly IList<EntityBase> _entities;

		public EntityCollection() 
		{
			_entities = new List<EntityBase>();
		}

		public EntityCollection(IList<EntityBase> entities) 
		{
			// The given list is stored by reference, so later changes to it show up in enumeration
			// and validation.
			_entities = entities;
		}

		public IEnumerator<EntityBase> GetEnumerator()
		{
			return _entities.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _entities.GetEnumerator();
		}

		public ValidationResult Validate()
		{
			var results = _entities.Select(x => x.Validate()).ToList();
			return new ValidationResult
					   {
						   IsValid = results.Where(x => !x.IsValid).Count() == 0,
						   ValidationMessages = results.SelectMany(x => x.ValidationMessages ?? Enumerable.Empty<ValidationMessage>())
					   };
		}
	}
}
