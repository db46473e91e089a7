/*
 * Nullable printout definition cache settings, read through Castle DictionaryAdapter under the
 * "printoutDef:" key prefix.
 */
namespace PRIRONOR.CertificatePrintouts.Config
{
  using System;

  using Castle.Components.DictionaryAdapter;

  [KeyPrefix("printoutDef:")]
  public interface IPrintoutDefinitionSettings
  {
    bool? CacheEnabled { get; }
    TimeSpan? CacheDuration { get; }
  }
}
