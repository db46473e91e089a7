using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with Sensitivity entity
	/// </summary>
	public interface ISensitivityService
	{
		/// <summary>
		/// There is at most one sensitivity per weighing configuration, since a single item is
		/// returned.
		/// </summary>
		ISensitivity GetSensitivityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

		/// <summary>
		/// Use the returned instance afterwards, not the argument.
		/// </summary>
		ISensitivity SaveSensitivity(ISensitivity sensitivity);

		void DeleteSensitivity(ISensitivity sensitivity);
	}
}
