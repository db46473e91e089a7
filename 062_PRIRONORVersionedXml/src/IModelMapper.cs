using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml
{
	/// <summary>
	/// Mapper that can transform our business model into a versioned xml model.<br/>
	/// </summary>
	/// <typeparam name="TMainModel">Our business model that's serialized or deserialized.</typeparam>
	/// <typeparam name="TXmlModel">Internal model that is given to Xml serializer.</typeparam>
	public interface IModelMapper<TMainModel, TXmlModel>
	{
		/// <summary>
		/// A mapper must return non-null in both directions and may rely on receiving non-null
		/// input.
		/// </summary>
		[NotNull]
		TMainModel MapFromXmlModel([NotNull] TXmlModel xmlModel);

		[NotNull]
		TXmlModel MapToXmlModel([NotNull] TMainModel mainModel);
	}
}
