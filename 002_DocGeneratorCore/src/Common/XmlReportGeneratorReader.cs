/*
 * Loads a report template into static state shared by all callers. `LoadDocument` fills `Doc` and
 * `ReportDefinition`, and must run before `ReadPagesFromXmlTemplate` uses the pages. `DocPath`
 * must be set before `CheckIfFileExists` or `ReadDataFile`. The pages are mapped to view models
 * through AutoMapper's static `Mapper`, whose maps must already be configured.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using DocGenerator.Core.Model;
using System.Xml.Schema;
using DocGenerator.Core.AutoMapperUtils;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using AutoMapper;

namespace DocGenerator.Core.Common
{
    public class XmlReportGeneratorReader
    {
        private static string _deviceTypes;

        public static XDocument Doc { get; set; }

        public static ReportDefinition ReportDefinition;

        public static string DocPath;

        public static void LoadDocument(string docName, bool runFromDocGen = true)
        {
            // The file is read twice: here as an `XDocument` for schema validation, and again
            // below as an `XmlDocument` for deserialization.
            Doc = XDocument.Parse(File.ReadAllText(docName));
            if (runFromDocGen)
            {
                var set = new XmlSchemaSet();
                // The schema path is relative, so it is resolved against the process's current
                // directory.
                set.Add(string.Empty, XmlReader.Create("Schemas/DocValidationSchema.xsd"));
                // Any validation event, whether warning or error, throws its exception and stops
                // the load before `ReportDefinition` is replaced.
                Doc.Validate(set, (o, e) => { throw e.Exception; });
            }
            var mydoc = new XmlDocument();
            mydoc.Load(docName);
            ReportDefinition = mydoc.Deserialize<ReportDefinition>();
        }

        public static bool CheckIfFileExists()
        {
            // Returns false when `DocPath` is null, empty, or points to no file.
            return !string.IsNullOrEmpty(DocPath) && File.Exists(DocPath);
        }

        public static DocumentData ReadDataFile()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(DocPath);

            return doc.Deserialize<DocumentData>();
        }

        public static IEnumerable<DocGeneratorPageViewModel> ReadPagesFromXmlTemplate()
        {
            return Mapper.Map<IEnumerable<ReportPage>, IEnumerable<DocGeneratorPageViewModel>>(ReportDefinition.Pages);
        }
    }

    public class XmlServiceEvent
    {
        public string ServiceEventName { get; set; }

        public DateTime ServiceEventDate { get; set; }
    }
}
