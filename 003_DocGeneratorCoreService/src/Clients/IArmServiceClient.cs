using DocGenerator.Core.Service.ArmService;

namespace DocGenerator.Core.Service.Clients {

    /// <summary>
    /// Exposes a channel factory for creating ARM client channels
    /// </summary>
    public interface IArmServiceClient : System.IDisposable {

        /// <summary>
        /// Exposes methods of the ARM service through a channel
        /// </summary>
        IArmService Service { get; }
    }
}
