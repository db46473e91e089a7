namespace PRIRONOR.CertificatePrintouts.Impl.Bridge.MemCache
{
	/// <summary>
	/// Adds nothing to the base class. Every call still goes straight to the decorated broker.
	/// </summary>
	public sealed class MemCachedBridgeBrokerDecorator : CachedBridgeBrokerDecorator
	{
		public MemCachedBridgeBrokerDecorator(IBridgeBroker decoratedBridgeBroker) :
			base(decoratedBridgeBroker)
		{

		}
	}
}
