/*
 * Pairs Plant and Sloc strings as an immutable value object compared by value. Unlike Dimension,
 * the two-argument constructor is public as well as the factory, and the parameterless constructor
 * leaves both strings null.
 */
using System;

namespace VALTEMEX.Data.Core.DomainDriven
{
    /// <summary>
    /// Example of ValueObject implemented by class. Unlike Entities, VO does not have any identity.
    /// It is immutable, as in essence it is just bag of other objects, sometimes logically tied together.
    /// </summary>
    public class StorageLocation : ValueObjectBase, IEquatable<StorageLocation>, ICloneable
    {
        public static StorageLocation CreateStorageLocation(string plant, string sloc)
        {
            return new StorageLocation(plant, sloc);
        }

        public StorageLocation() {}

        protected StorageLocation(StorageLocation other)
        {
            Plant = other.Plant;
            Sloc = other.Sloc;
        }

        public StorageLocation(string plant, string sloc)
        {
            Plant = plant;
            Sloc = sloc;
        }

        public virtual string Plant { get; protected set; }
        public virtual string Sloc { get; protected set; }

        #region ValueObjectBase Members
        public object Clone()
        {
            return new StorageLocation(this);
        }

        public bool Equals(StorageLocation other)
        {
            if (ReferenceEquals(null, other)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // The static object.Equals treats two nulls as equal, so a location with both fields
            // null equals any other such location.
            return Equals(other.Plant, Plant) && Equals(other.Sloc, Sloc);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != typeof (StorageLocation)) {
                return false;
            }
            return Equals((StorageLocation) obj);
        }

        public override int GetHashCode()
        {
            unchecked {
                // Null fields hash as 0, and both fields share the factor 397, so Plant "A" with
                // Sloc "B" hashes like Plant "B" with Sloc "A". Any equal Plant and Sloc give 0,
                // because x ^ x is 0.
                return ((Sloc != null ? Sloc.GetHashCode() : 0) * 397) ^ ((Plant != null ? Plant.GetHashCode() : 0) * 397);
            }
        }
        #endregion
    }
}
