/*
 * Defines a serializable exception type that adds no fields or behavior of its own, passing an
 * optional message and inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.VersionedXml
{
	[Serializable]
	public class VersionedXmlConfigurationException : Exception
	{
		public VersionedXmlConfigurationException()
		{
		}

		public VersionedXmlConfigurationException(string message) : base(message)
		{
		}

		public VersionedXmlConfigurationException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Used when the exception is deserialized; the base constructor restores the message and
		/// inner exception from the serialized data.
		/// </summary>
		protected VersionedXmlConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
