/*
 * Manages one service document: it saves the document as XML under the user's local app-data
 * folder, queues it with the ARM service and shows a Crystal Reports preview. SaveDocument assigns
 * DocumentId on its first call, and FileName and the queue entry depend on it. PrintPreview takes
 * the view model's report XML, applies the optional XSLT, wraps the result in ServiceDocumentData
 * with customer, device and header data, and builds a dataset that also carries signature data for
 * the report. TemplateName shapes the id, the folder and the report header.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DocGenerator.Core.Common;
using DocGenerator.Core.Service;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using AutoMapper;
using System.Windows;
using CrystalDecisions.CrystalReports.Engine;
using System.Data;
using DocGenerator.ReportPreview;
using VALTEMEX.Reporting.Core.CrystalReports;
using System.Xml.Xsl;
using DSMServiceDocuments.Data;
using DSMServiceDocuments.LookUp;
using System.Resources;

namespace DocGenerator.Core.Model
{
    public class DocGeneratorDocument
    {
        #region Fields
        /// <summary>
        /// Resolved lazily on first use and then shared by every instance.
        /// </summary>
        private static IServiceClientFactory _serviceClient;
        /// <summary>
        /// Set once in the constructor to the local user app-data folder plus DSM/ServiceReports,
        /// and GetDirectoryPath builds on it.
        /// </summary>
        private readonly string _reportStorageLocationPath;
        private VALTEMEX.Service.Proxy.IProxy<IDsmUtilitiesWrapper> dsmWrapper;
        #endregion

        #region Properties
        public DocGeneratorDocument()
        {

            // Construction needs a working proxy factory, because the storage path comes from the
            // DSM utilities wrapper.
            dsmWrapper = Proxy.Current.Factory.CreateProxy<IDsmUtilitiesWrapper>();
            _reportStorageLocationPath = Path.Combine(dsmWrapper.Call(x => x.LocalUserAppDataPath), "DSM/ServiceReports");
        }

        public static IServiceClientFactory ServiceClient
        {
            get
            {
                return _serviceClient ?? (_serviceClient = Proxy.Current.Get<IServiceClientFactory>());
            }
        }
        #endregion

       
        #region Methods

        /// <summary>
        /// Serializes this instance. Used for exporting.
        /// </summary>
        /// <returns></returns>
        public XmlDocument Serialize()
        {
            // XmlSerializer writes only public read/write members, so FileName and the static
            // ServiceClient are left out.
            XmlSerializer ser = new XmlSerializer(typeof(DocGeneratorDocument), new Type[] { typeof(DocGeneratorDocument) });
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                ser.Serialize(writer, this);
                XmlDocument document = new XmlDocument();
                document.LoadXml(sb.ToString());
                return document;
            }
        }

        public bool Cancelled
        {
            get;
            set;
        }


        /// <summary>
        /// Writes the full report XML when isCompleted, or resumable XML at lastPageIndex
        /// otherwise. It then queues the file, and each save overwrites the same file.
        /// </summary>
        public void SaveDocument(DocGeneratorDocumentViewModel docVm, int lastPageIndex, bool isCompleted, int counter)
        {
            if (this.DocumentId == null)
            {
                 // The id is technician number, counter padded to three digits, today's date as
                 // MMddyy and the template name. For example, counter 7 and template "Cal" give
                 // "<tech>-007-<MMddyy>-Cal".
                 this.DocumentId = string.Format("{0}-{1:000}-{2}-{3}{4}", DocGeneratorTechnician.TechnicianNumber, counter, DateTime.Now.ToString("MMddyy"), TemplateName, "");
            }
            // This is set before the XML is generated from docVm.
            docVm.DocumentId = this.DocumentId;

            string fileString = isCompleted ? XmlReportGeneratorWriter.GenerateXmlFileForCrystalReport(docVm, -1) : XmlReportGeneratorWriter.GenerateResumableXmlFile(docVm, lastPageIndex);
            string dirPath = GetDirectoryPath();
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            string fullFilePath = Path.Combine(dirPath, FileName);
            File.WriteAllText(fullFilePath, fileString);

            FileInfo fi = new FileInfo(fullFilePath);
            // The entry is queued only when a file exists at the path, and it records the full
            // path, the completion and cancel flags, the template, the device id and the default
            // provider.
            if (fi.Exists)
            {
                using (var client = ServiceClient.GetArmServiceClient())
                {
                    client.Service.SaveServiceDocumentQueueWithAlternateId(this.DocumentId, fi.FullName, isCompleted, this.Cancelled, docVm.TemplateName, Service.ArmService.ServiceTools.DocGenerator, docVm.DeviceId, null, DefaultServiceProvider);
                }
            }
        }

        public string GetDirectoryPath()
        {
            // Gives <storage>/DocGenerator/<TemplateName>, so each template keeps its own folder.
            return Path.Combine(_reportStorageLocationPath, "DocGenerator", TemplateName);
        }

        public void LockContent(DocGeneratorDocumentViewModel docVm, int pageIndex)
        {
        }

        public void PrintPreview(DocGeneratorDocumentViewModel docVm, int pageIndex)
        {
            string reportXML = XmlReportGeneratorWriter.GenerateXmlFileForCrystalReport(docVm, pageIndex);
            XmlDocument fileString = new XmlDocument();
            fileString.LoadXml(reportXML);
            string transform = docVm.ServiceDocumentConfiguration.TransformFileName;
            // The XSLT is applied only when one is configured and its file exists in the document
            // folder. Otherwise the report XML is used as it is.
            if (!string.IsNullOrEmpty(transform))
            {
                string transformFilePath = (docVm.DocumentPath + "\\" + transform);
                if (File.Exists(transformFilePath))
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        XmlDocument source = new XmlDocument();
                        source.Load(transformFilePath);
                        XslCompiledTransform xform = new XslCompiledTransform();

                        xform.Load(source);
                        xform.Transform(fileString, null, memStream);

                        // Rewinds the stream so the transformed output is read back from its
                        // start.
                        memStream.Position = 0;
                        var transformDocument = new XmlDocument();
                        transformDocument.Load(memStream);
                        fileString = transformDocument;
                    }
                }
            }


            ServiceDocumentData sd = new ServiceDocumentData(null, fileString);

            // These calls need AutoMapper maps for the Customer and Device type pairs to be
            // configured before the call.
            Mapper.Map<DocGeneratorCustomer, DSMServiceDocuments.Data.Customer>(docVm.DocumentCustomer, sd.Customer);
            DSMServiceDocuments.Data.Device device = sd.NewDevice();
            Mapper.Map<DocGeneratorDevice, DSMServiceDocuments.Data.Device>(docVm.DocumentDevice, device);
            sd.Devices.Add(device);

            string installedVersion = ServiceClient.GetUtilitiesServiceClient().Service.GetAssemblyVersion(Service.UtilitiesService.ServiceTools.Certificate);
            string certData = ServiceClient.GetArmServiceClient().Service.GetRightsManagementData(DocGeneratorTechnician.TechnicianNumber, Service.ArmService.ServiceTools.Certificate);
            
            // Uses the first service provider, so docVm.ServiceProviders must not be empty.
            ServiceDocumentPrinter.LoadForReportHeader(ref sd, certData, TemplateName, installedVersion, "ENU", docVm.ServiceProviders[0].ServiceProviderId);

            // ServiceDocumentData is turned back into an XML string because the dataset builder
            // takes text.
            var serializer = new XmlSerializer(sd.GetType());
            using (StringWriter stringWriter = new StringWriter())
            {
                serializer.Serialize(stringWriter, sd);
                reportXML = stringWriter.ToString();
            }

            var reportTranslation = docVm.DocumentPath + "\\" + docVm.SelectedLanguage.FileName;
            DataSet dsData = CrystalReportBaseUtility.BuildDataSetFromXML(reportXML, docVm.OutputDataSchemaFilePath, reportTranslation, null, null, string.Empty, "ENU");
            // Adds the repeater tables and the technician's default signature to the report data.
            dsData.Merge(ServiceDocumentPrinter.BuildRepeaterDataSet());
            dsData.Merge(CrystalReportBaseUtility.BuildSignatureDataSet(DocGeneratorTechnician.DefaultSignature, true));
            

            var report = CrystalReportBaseUtility.CreateCrystalReportDocGenerator(docVm.ReportLocation, reportTranslation, dsData, docVm.FolderPath, "ENU", true);
            CrystalReportViewModel crvm = new CrystalReportViewModel();
            crvm.ReportObject = report;

            CrystalReportPreviewWindow crw = new CrystalReportPreviewWindow();
            crw.DataContext = crvm;
            // Opens the preview as a modal dialog.
            crw.ShowDialog();
        }

        public string TemplateName { get; set; }
        public string DocumentId { get; set; }
        /// <summary>
        /// Built from DocumentId. It is just ".xml" until SaveDocument sets the id.
        /// </summary>
        public string FileName { get { return this.DocumentId + ".xml"; } }
        public string DefaultServiceProvider { get; set; }
        #endregion
    }
}
