/*
 * Holds a height, width and length as an immutable value object compared by value, not identity.
 * Instances come from the static factory, from the copy constructor that Clone uses, or from the
 * public parameterless constructor, which leaves all three at zero. Equality compares the doubles
 * with double.Equals, so two NaN heights count as equal.
 */
using System;

namespace VALTEMEX.Data.Core.DomainDriven
{
    /// <summary>
    /// Example of ValueObject implemented by class. Unlike Entities, VO does not have any identity.
    /// It is immutable, as in essence it is just bag of other objects, sometimes logically tied together.
    /// </summary>
    public class Dimension : ValueObjectBase, IEquatable<Dimension>, ICloneable
    {
        public static Dimension CreateDimension(double height, double width, double length)
        {
            return new Dimension(height, width, length);
        }

        public Dimension() {}

        protected Dimension(Dimension other)
        {
            Height = other.Height;
            Length = other.Length;
            Width = other.Width;
        }

        protected Dimension(double height, double width, double length)
        {
            Height = height;
            Length = length;
            Width = width;
        }

        public virtual double Height { get; protected set; } 
        public virtual double Width { get; protected set; }
        public virtual double Length { get; protected set; }

        #region ValueObjectBase Members
        public object Clone()
        {
            return new Dimension(this);
        }

        public bool Equals(Dimension other)
        {
            if (ReferenceEquals(null, other)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return other.Height.Equals(Height) && other.Width.Equals(Width) && other.Length.Equals(Length);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Requires the exact type, so a derived instance is never equal through this overload,
            // even though the typed overload would compare its values.
            if (obj.GetType() != typeof (Dimension)) {
                return false;
            }
            return Equals((Dimension) obj);
        }

        public override int GetHashCode()
        {
            unchecked 
            {
                // Every field is scaled by the same factor before the XOR, so height 2 and width 3
                // hash the same as height 3 and width 2, while Equals still tells them apart.
                int result = Height.GetHashCode()*397;
                result = result ^ (Width.GetHashCode()*397);
                result = result ^ (Length.GetHashCode()*397);
                return result;
            }
        }
        #endregion
    }
}
