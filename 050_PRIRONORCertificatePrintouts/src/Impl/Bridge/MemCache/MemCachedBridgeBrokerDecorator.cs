namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.MemCache
{
	/// <summary>
	/// Counts the users of the decorated broker, so that a broker that has left the cache is dropped
	/// only once its last user has disposed it. Every other call still goes straight to the decorated broker.
	/// </summary>
	public sealed class MemCachedBridgeBrokerDecorator : CachedBridgeBrokerDecorator
	{
		private readonly object _syncObj = new object();

		// Starts at 1 for the caller that caused its creation, and each Dispose takes one off.
		private int _usageCount = 1;

		private bool _removed;

		public MemCachedBridgeBrokerDecorator(IBridgeBroker decoratedBridgeBroker) :
			base(decoratedBridgeBroker)
		{

		}

		/// <summary>
		/// Counts one more user; false once the broker has been dropped.
		/// </summary>
		public bool IncreaseUsage()
		{
			lock (_syncObj)
			{
				if (_removed && _usageCount == 0)
				{
					return false;
				}

				_usageCount++;
				return true;
			}
		}

		/// <summary>
		/// Called once the broker has left the cache: drops it now when no user holds it, otherwise at
		/// the last user's Dispose.
		/// </summary>
		public void Remove()
		{
			lock (_syncObj)
			{
				_removed = true;
				if (_usageCount == 0)
				{
					Drop();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposing)
			{
				return;
			}

			lock (_syncObj)
			{
				_usageCount--;
				if (_removed && _usageCount == 0)
				{
					Drop();
				}
			}
		}
	}
}
