/*
 * Builds report-definition folder paths: a root under the user's roaming application data, set
 * once at construction, and per-package subfolders of that root named by package name and version.
 */
using BELDAVIK.Printout;
using static DSMUtilities.Utilities;
using System;
using System.IO;
using System.Linq;

namespace DSMApplication.Utility
{
  public class StiPathsProvider : IStiPathsProvider
  {
    public StiPathsProvider()
    {
      // The build flag picks the subfolder, so the two kinds of build keep separate config trees.
      var DSMFolder = ConfigurationData.IsFtBuild ? "DSMFT" : "DSM";
      StiPrintoutDefintionFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $@"Synerex Alnolor\{DSMFolder}\Config\ServiceDocuments\StiReports");
    }

    public string StiPrintoutDefintionFolder { get; }

    public string GetPackageFolder(string packageName, string packageVersion)
    {
      if (string.IsNullOrEmpty(packageName))
      {
        throw new ArgumentNullException(nameof(packageName));
      }

      if (string.IsNullOrEmpty(packageVersion))
      {
        throw new ArgumentNullException(nameof(packageVersion));
      }

      // The join keeps each version character that matches an invalid path character, so a
      // repeated bad character shows up once per occurrence in the error message.
      var disallowedVersionChars = packageVersion.ToCharArray().Join(Path.GetInvalidPathChars(), pvChar => pvChar, invalidPathChar => invalidPathChar, (pvChar, invalidPathChar) => pvChar).ToList();

      if (disallowedVersionChars.Count > 0)
      {
        throw new ArgumentOutOfRangeException($"{nameof(packageVersion)} has invalid characters : " + string.Join(", ", disallowedVersionChars));
      }

      return Path.Combine(StiPrintoutDefintionFolder, packageName, packageVersion);
    }
  }
}
