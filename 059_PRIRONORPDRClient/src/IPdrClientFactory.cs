using System;

namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// Each client returned by CreateClient should be passed to ReleaseClient once it is no longer
  /// needed.
  /// </summary>
  public interface IPdrClientFactory
  {
    /// <summary>
    /// Creates an <see cref="IPdrClient"/> using the specified service address
    /// </summary>
    /// <param name="serviceAddress">The address to use when initialising the client</param>
    IPdrClient CreateClient(Uri serviceAddress);

    /// <summary>
    /// Releases a <see cref="IPdrClient"/> and indicates that there is no need to keep it alive any longer
    /// </summary>
    /// <param name="client">The client to be released</param>
    void ReleaseClient(IPdrClient client);
  }
}
