using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;
using System;
using System.Linq;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    /// <summary>
    /// Associations of the mappings name entity interfaces (IDevice, IContactChange_Function, ...): each is
    /// mapped to the entity class of the mapped assembly that is named like the interface without its "I".
    /// </summary>
    public class InterfaceReferenceConvention : IReferenceConvention, IHasManyConvention, IHasManyToManyConvention
    {
        public void Apply(IManyToOneInstance instance)
        {
            var type = EntityOf(instance.Class.GetUnderlyingSystemType(), instance.EntityType);
            if (type != null)
                instance.OverrideInferredClass(type);
        }

        public void Apply(IOneToManyCollectionInstance instance)
        {
            var type = EntityOf(instance.ChildType, instance.EntityType);
            if (type != null)
                instance.Relationship.CustomClass(type);
        }

        public void Apply(IManyToManyCollectionInstance instance)
        {
            var type = EntityOf(instance.ChildType, instance.EntityType);
            if (type != null)
                instance.Relationship.CustomClass(type);
        }

        private static Type EntityOf(Type type, Type owner)
        {
            if (type == null || !type.IsInterface || owner == null)
                return null;

            return owner.Assembly.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t) && t.Name == type.Name.Substring(1));
        }
    }
}
