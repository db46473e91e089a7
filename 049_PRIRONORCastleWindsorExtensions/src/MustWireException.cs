/*
 * Exception that keeps the PropertyInfo it concerns and builds its message from that property's
 * name and declaring type's full name; the other constructors forward to Exception and leave
 * Property null.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace PRIRONOR.CastleWindsor.Extensions
{
	[Serializable]
	public class MustWireException : Exception
	{
		public PropertyInfo Property { get; }

		/// <summary>
		/// The null-conditional operators keep a null property from throwing; both parts then
		/// concatenate as empty, giving "Property  for  cannot be wired".
		/// </summary>
		public MustWireException(PropertyInfo property) :
			base("Property " + property?.Name + " for " + property?.DeclaringType?.FullName + " cannot be wired")
		{
			this.Property = property;
		}

		public MustWireException()
		{
		}

		public MustWireException(string message) :
			base(message)
		{
		}

		public MustWireException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected MustWireException(SerializationInfo serializationInfo, StreamingContext streamingContext) :
			base(serializationInfo, streamingContext)
		{
			if (serializationInfo == null) throw new ArgumentNullException("serializationInfo");
			if (Property != null) serializationInfo.AddValue("Property", this.Property.Name);
		}
	}
}
