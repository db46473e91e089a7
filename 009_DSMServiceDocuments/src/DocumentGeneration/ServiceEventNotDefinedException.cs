using System;

namespace DSMServiceDocuments.DocumentGeneration
{
	/// <summary>
	/// Carries no data beyond the message and inner exception, so callers can tell it apart only by
	/// its type.
	/// </summary>
	public class ServiceEventNotDefinedException : Exception
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ServiceEventNotDefinedException()
		{
		}

		/// <summary>
		/// Standard Constructor
		/// </summary>
		public ServiceEventNotDefinedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Standard Constructor
		/// </summary>
		public ServiceEventNotDefinedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		#endregion
	}
}
