/*
 * Resolves the folders that hold printout definitions. The constructor fixes four root folders for
 * set tool and package pairs. GetPackageFolder first validates the package name and version. It
 * then gets the package type from the name and the tool from the document's ServiceTool text, and
 * builds a folder path from both. Only the DSM tool with a Stimulsoft package nests by package
 * name and version. Every other pairing puts the document name under the tool's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSMServiceDocuments.Configuration;
using DSMUtilities;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration
{
    public class StiPathsProvider : IStiPathsProvider
    {
        /// <summary>
        /// These properties are get-only, so the four folders are computed once and stay fixed for
        /// the life of the instance.
        /// </summary>
        public StiPathsProvider()
        {
            StiPrintoutDefintionFolder = ServiceDocumentsCommonConstants.GetServiceDocFolderPath(ServiceTools.DSM, PrintoutPackageType.Stimulsoft);
            DocGenPrintoutDefintionFolder = ServiceDocumentsCommonConstants.GetServiceDocFolderPath(ServiceTools.DocGenerator, PrintoutPackageType.DocGen);
            EasyGenPrintoutDefintionFolder = ServiceDocumentsCommonConstants.GetServiceDocFolderPath(ServiceTools.EasyGen, PrintoutPackageType.EasyGen);
            CommonPrintoutDefintionFolder = ServiceDocumentsCommonConstants.GetServiceDocFolderPath(ServiceTools.DSM, PrintoutPackageType.Common);
        }

        public string StiPrintoutDefintionFolder { get; }
        public string DocGenPrintoutDefintionFolder { get; }
        public string EasyGenPrintoutDefintionFolder { get; }
        public string CommonPrintoutDefintionFolder { get; }

        public string GetPackageFolder(string packageName, string packageVersion, ServiceDocument serviceDocument)
        {
            // Both null and empty give ArgumentNullException, for the version as well as the name.
            if (string.IsNullOrEmpty(packageName))
            {
                throw new ArgumentNullException(nameof(packageName));
            }
            if (string.IsNullOrEmpty(packageVersion))
            {
                throw new ArgumentNullException(nameof(packageVersion));
            }

            // The join yields one entry for each invalid character found in the version, so a
            // repeated character appears more than once in the message. The package name gets no
            // such check.
            IEnumerable<char> invalidVersionCharacters = from pvChar in packageVersion.ToCharArray()
                                                         join invalidPathChar in Path.GetInvalidPathChars() on pvChar equals invalidPathChar
                                                         select pvChar;

            List<char> invalidVersionCharacterList = invalidVersionCharacters.ToList();
            if (invalidVersionCharacterList.Count > 0)
            {
                throw new ArgumentOutOfRangeException("packageVersion has invalid characters : " + string.Join(", ", invalidVersionCharacterList));
            }
           
                // The package type comes from the name alone, before the tool is known.
                PrintoutPackageType packageType = ServiceDocumentsCommonConstants.CheckPackageType(packageName);
                // ServiceTool is text that may hold either the enum name or its description. A
                // null serviceDocument throws here.
                ServiceTools serviceTool = EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(serviceDocument.ServiceTool);
                // The folder is computed again from the resolved tool and type, not read from the
                // cached properties.
                string serviceToolFolderPath = ServiceDocumentsCommonConstants.GetServiceDocFolderPath(serviceTool, packageType);

                switch (serviceTool)
                {
                    case ServiceTools.DSM:
                        {
                            switch (packageType)
                            {
                                case PrintoutPackageType.Stimulsoft:
                                    {
                                        // For example, name "P" and version "2.1" give
                                        // <folder>\P\2.1.
                                        return Path.Combine(serviceToolFolderPath, packageName, packageVersion);
                                    }
                                case PrintoutPackageType.DocGen:
                                    {
                                        return Path.Combine(serviceToolFolderPath, serviceDocument.Name);
                                    }
                                // DocGen and all remaining package types under DSM use the
                                // document name, as the branch above does.
                                default:
                                    {
                                        return Path.Combine(serviceToolFolderPath, serviceDocument.Name);
                                    }
                            }
                        }
                    case ServiceTools.EasyGen:
                        {
                            return Path.Combine(serviceToolFolderPath, serviceDocument.Name);
                        }
                    // Every tool other than DSM gets the same document-name layout as EasyGen.
                    default:
                        {
                            return Path.Combine(serviceToolFolderPath, serviceDocument.Name);
                        }
                }
            

        }
    }
}
