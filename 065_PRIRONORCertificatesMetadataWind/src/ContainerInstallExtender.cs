using Castle.Windsor;

namespace PRIRONOR.Certificates.Metadata.Windsor
{
  /// <summary> Castle Windsor Container Install Extension for PRIRONOR.Certificates.Metadata </summary>
  public static class ContainerInstallExtender
  {
    /// <summary> 
    /// Registers "<see cref="IWindsorContainer"/>" with Metadata Reader enabled. 
    /// </summary>
    /// <param name="container">The container.</param>
    /// <exception cref="System.ArgumentNullException">The container.</exception>      
    public static IWindsorContainer RegisterCertificatesMetadata(this IWindsorContainer container)
    {
      // A null container would otherwise fail later inside Install; checking here reports the
      // caller's argument by name.
      if (container == null)
        throw new System.ArgumentNullException(nameof(container));

      container.Install(new RootInstaller());
      // Returns the same container so registration calls can be chained.
      return container;
    }
  }
}
