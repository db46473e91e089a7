/*
 * Exception type for configuration errors that adds no members of its own and only passes the
 * usual message, inner-exception and serialization constructors through to Exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PRIRONOR.CastleWindsor.Extensions.Config
{
	[Serializable]
	public class ConfigErrorsException : Exception
	{
		public ConfigErrorsException()
		{
		}

		public ConfigErrorsException(string message) : base(message)
		{
		}

		public ConfigErrorsException(string message, Exception inner) : base(message, inner)
		{
		}

		protected ConfigErrorsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }
	}
}
