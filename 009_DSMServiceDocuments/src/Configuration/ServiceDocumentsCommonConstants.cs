/*
 * Builds the service document configuration folder paths under the user's local app-data config
 * path. It also maps package names and service tools to package types and folders. The fields are
 * public, writable statics set once at type initialization in textual order. If the root path
 * field is reassigned later, the derived paths keep their old values.
 */
using DSMUtilities;
using System;

namespace DSMServiceDocuments.Configuration
{
    public static class ServiceDocumentsCommonConstants
    {

        public static string EasyGenReportsNamePrefix = "EG-";
        public static string SimpleReportsNamePrefix = "SR-";
        public static string ServicedocConfigFolderPath = StaticUtilities.LocalUserAppDataConfigPath+ "\\ServiceDocuments";
        public static string ServicedocEasyGenConfigFolderPath = ServicedocConfigFolderPath+ "\\EasyGen";
        public static string ServicedocDocgeneratorConfigFolderPath = ServicedocConfigFolderPath+ "\\DocGenerator";
        public static string ServicedocStimulsoftConfigFolderPath = ServicedocConfigFolderPath+ "\\StiReports";
        public static string ServicedocConfigStageFolderPath = ServicedocConfigFolderPath+ "\\stage";
        public static string CurrentMasterconfigFilePath = ServicedocConfigFolderPath+ "\\ServiceDocumentsMasterConfig.xml";
        public static string NewMasterconfigFilePath = ServicedocConfigStageFolderPath+ "\\ServiceDocumentsMasterConfig.xml";

        /// <summary>
        /// The prefix match ignores case. "eg-Scale" gives EasyGen, "SR-Check" gives DocGen, and
        /// any other name, including an empty one, falls to Stimulsoft. A null name throws
        /// NullReferenceException.
        /// </summary>
        public static PrintoutPackageType CheckPackageType(string packageName)
        {
            if(packageName.StartsWith(EasyGenReportsNamePrefix, StringComparison.OrdinalIgnoreCase))
            {
                return PrintoutPackageType.EasyGen;
            }
            if(packageName.StartsWith(SimpleReportsNamePrefix, StringComparison.OrdinalIgnoreCase))
            {
                return PrintoutPackageType.DocGen;
            }
            return PrintoutPackageType.Stimulsoft;
        }

        /// <summary>
        /// Any tool outside the three listed, such as DSM, maps to Common.
        /// </summary>
        public static PrintoutPackageType MapServiceToolToPackage(ServiceTools tool)
        {
            switch (tool)
            {
                case ServiceTools.EasyGen:
                    return PrintoutPackageType.EasyGen;
                   
                case ServiceTools.DocGenerator:
                    return PrintoutPackageType.DocGen;
                  
                case ServiceTools.StimulsoftReport:
                    return PrintoutPackageType.Stimulsoft;
                   
                default:
                    return PrintoutPackageType.Common;
            }  
        }

        /// <summary>
        /// With the defaults (DSM, Common) it returns the root folder. StimulsoftReport returns the
        /// StiReports subfolder only for Common packages. For any other package type, such as
        /// Stimulsoft, it returns the root ServiceDocuments folder.
        /// </summary>
        public static string GetServiceDocFolderPath(ServiceTools tool= ServiceTools.DSM, PrintoutPackageType packageType= PrintoutPackageType.Common)
        {
            switch (tool)
            {
                case ServiceTools.EasyGen:
                    return ServicedocEasyGenConfigFolderPath;
                    

                case ServiceTools.DocGenerator:
                    return ServicedocDocgeneratorConfigFolderPath;
                    

                case ServiceTools.StimulsoftReport:
                    if(packageType== PrintoutPackageType.Common)
                    {
                        return ServicedocStimulsoftConfigFolderPath;
                    }
                    else
                    {
                        return ServicedocConfigFolderPath;
                    }
                    

                default:
                    return ServicedocConfigFolderPath;
            }
        }

    }
}
