/*
 * Per-manifest lookup that returns extra assemblies, as strings, and service objects for a
 * printout.
 */
namespace PRIRONOR.CertificatePrintouts
{
  using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

  public interface IAdditionalDependencyProvider
  {
    string[] GetAssembliesFor(PrintoutManifest manifest);

    object[] GetServicesFor(PrintoutManifest manifest);
  }
}
