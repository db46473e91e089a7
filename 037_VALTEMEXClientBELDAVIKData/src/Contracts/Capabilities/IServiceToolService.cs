using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceTool entity
	/// </summary>
	public interface IServiceToolService
	{
		void SetServiceToolReady(string serviceToolName);

		/// <summary>
		/// Stores a message that explains why the tool is not ready; SetServiceToolReady changes
		/// the state back.
		/// </summary>
		void SetServiceToolNotReadyMessage(string serviceToolName, string message);

		IServiceTool GetServiceToolByName(string serviceToolName);
	}
}
