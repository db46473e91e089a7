using DocGenerator.Core.Service.UtilitiesService;

namespace DocGenerator.Core.Service.Clients {

    /// <summary>
    /// Exposes a channel for creating Utilities client channels
    /// </summary>
    public interface IUtilitiesServiceClient : System.IDisposable {

        /// <summary>
        /// Exposes methods of the Utilities service through a channel
        /// </summary>
        IUtilitiesService Service { get; }
    }
}
