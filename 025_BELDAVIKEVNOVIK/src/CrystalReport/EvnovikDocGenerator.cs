/*
 * Builds Crystal Reports documents for service assignments and turns the confirmation and cover
 * page into PDF attachments. Each Create method first checks that the sales-org report template
 * and a language-specific translation XML exist, throwing synchronously if either is missing. On a
 * background task it then serializes the confirmation to XML, loads that into a data set against
 * the shared XSD schema, merges in further data sets (language, signatures, sales org and others),
 * and passes everything to the report engine. GeneratePDF awaits one of these, exports the PDF to
 * the user's app-data folder, registers it as an assignment attachment and copies it into a
 * per-customer folder.
 */
using CrystalDecisions.CrystalReports.Engine;
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Core;
using VALTEMEX.Reporting.Core.CrystalReports;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Windows;
using DSMUtilities;
using BELDAVIK.Customers.Dto;
using BELDAVIK.EVNOVIK.Features.CheckSum;
using DSMServiceDocuments;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.CrystalReport
{
    public static class EvnovikDocGenerator
    {
        /// <summary>
        /// Schema that every BuildDataSetFromXML call in this class validates the serialized
        /// confirmation against.
        /// </summary>
        private static readonly string XsdSchemaPath =
                            CrystalReportUtility.ServiceAssignmentDataLocation + "IFACSASchema.xsd";
        /// <summary>
        /// Resolved once when the class is first used, so the service locator must already be
        /// configured by then.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

        /// <summary>
        /// Summary variant: it takes the translation file from CustomerLanguage rather than
        /// Language.Code, serializes the confirmation directly with SaveToXml(confirmation, true)
        /// instead of the print transform, and builds signatures from the confirmation and
        /// assignment instead of a wizard step.
        /// </summary>
        public static Task<ReportDocument> CreateAssignmentSummary(WorkConfirmation confirmation, IAssignment assignment)
        {
            string reportLocation =
                CrystalReportUtility.SelectReportFile(confirmation.SalesOrg, EvnovikReportTypes.Summary);
            // Both file checks run before Task.Run, so a missing template or translation throws
            // straight to the caller instead of faulting the returned task.
            if (!File.Exists(reportLocation))
            {
                throw (new Exception("Report file not found to generate Crystal Report: " + reportLocation));
            }

            var translationPath = CrystalReportUtility.CSADataFileLocation + confirmation.CustomerLanguage + "_ServiceAssignmentSummary.xml";
            if (!File.Exists(translationPath))
            {
                throw (new Exception("Translation file not found to generate Crystal Report: " + translationPath));
            }

            // The catch only sees exceptions raised while starting the task; anything thrown
            // inside the lambda travels in the returned Task to whoever awaits it.
            try
            {
                return Task.Run(() =>
                {
                    var dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(
                                                    CsaParser.SaveToXml(confirmation, true), XsdSchemaPath);
                    // Each Merge adds tables to the data set parsed from the confirmation XML, so
                    // the report sees one combined data set.
                    dataSet.Merge(CrystalReportUtility.BuildAssignmentDataSet(confirmation.Language));
                    dataSet.Merge(CrystalReportUtility.BuildSignatureDataSetFromConfirmation(confirmation, assignment));
                    dataSet.Merge(CrystalReportUtility.BuildSalesOrgSPDataSet(confirmation.SalesOrg));
                    var crystalReportDocument = CrystalReportBaseUtility.CreateCrystalReport(reportLocation,
                                                                         translationPath,
                                                                         dataSet);
                    return (crystalReportDocument);
                });
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
                throw;
            }
        }

        public static Task<ReportDocument> CreateCSA(AssignmentWizardViewModel wizardVm)
        {
            WorkConfirmation confirmation = wizardVm.Confirmation;
            string reportLocation =
                CrystalReportUtility.SelectReportFile(confirmation.SalesOrg, EvnovikReportTypes.Confirmation);
            if (!File.Exists(reportLocation))
            {
                throw (new FileNotFoundException("Report file not found to generate Crystal Report: " + reportLocation));
            }

            // For example, a language code of "en" resolves to CSADataFileLocation +
            // "en_ServiceAssignmentConfirmation.xml".
            var translationPath = CrystalReportUtility.CSADataFileLocation + confirmation.Language.Code + "_ServiceAssignmentConfirmation.xml";
            if (!File.Exists(translationPath))
            {
                throw (new FileNotFoundException("Translation file not found to generate Crystal Report: " + translationPath));
            }

            try
            {
                return Task.Run(() =>
                {
                    var dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(TransformXmlDataForPrint(confirmation), XsdSchemaPath);
                    dataSet.Merge(CrystalReportUtility.BuildAssignmentDataSet(confirmation.Language));
                    dataSet.Merge(CrystalReportUtility.BuildSignatureDataSet(wizardVm.ConfirmationStep));

                    // VerifyAddedDevices is handed the data set built so far, so it has to run
                    // after the confirmation, language and signature data are merged.
                    dataSet.Merge(CrystalReportUtility.VerifyAddedDevices(dataSet, wizardVm));
                    dataSet.Merge(CrystalReportUtility.BuildSalesOrgSPDataSet(confirmation.SalesOrg));

                    var crystalReportDocument = CrystalReportBaseUtility.CreateCrystalReport(reportLocation,
                                                        translationPath,
                                                        dataSet);
                    return (crystalReportDocument);
                });
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
                throw;
            }
        }

        public static Task<ReportDocument> CreateCoverPage(AssignmentWizardViewModel wizardVm)
        {
            string reportLocation =
                    CrystalReportUtility.SelectCoverPageReportFile(wizardVm.Confirmation.SalesOrg);
            if (!File.Exists(reportLocation))
            {
                throw (new Exception("Report file not found to generate Crystal Report: " + reportLocation));
            }

            // The cover page takes its language from the cover letter step, not from the
            // confirmation, and reads its translations from a separate data folder.
            var translationPath = CrystalReportUtility.CoverPageDataFileLocation + wizardVm.CoverLetterStep.Language.Code + "_ServiceAssignmentCoverPage.xml";
            if (!File.Exists(translationPath))
            {
                throw (new FileNotFoundException("Translation file not found to generate Cover Letter: " + translationPath));
            }

            try
            {
                return Task.Run(() =>
                {
                    var dataSet = CrystalReportBaseUtility.BuildDataSetFromXML(TransformXmlDataForPrint(wizardVm.Confirmation), XsdSchemaPath);
                    dataSet.Merge(CrystalReportUtility.BuildAssignmentDataSet(wizardVm.CoverLetterStep.Language));
                    // Adds the cover letter content that distinguishes this report from the
                    // confirmation.
                    dataSet.Merge(CrystalReportUtility.BuildCoverPageDataSet(wizardVm.Confirmation.CoverLetter));
                    dataSet.Merge(CrystalReportUtility.BuildSignatureDataSet(wizardVm.CoverLetterStep));
                    dataSet.Merge(CrystalReportUtility.BuildSalesOrgSPDataSet(wizardVm.Confirmation.SalesOrg));

                    var crystalReportDocument = CrystalReportBaseUtility.CreateCrystalReport(reportLocation,
                                                         translationPath,
                                                         dataSet);
                    return (crystalReportDocument);
                });
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// A SAP-enabled user without a SAP id only gets a logged error and a message box;
        /// generation continues, and the empty id is still passed into the attachment file name.
        /// </summary>
        public static async Task GeneratePDF(AssignmentWizardViewModel wizardVm, EvnovikReportTypes type)
        {
            WorkConfirmation confirmation = wizardVm.Confirmation;
            var user = Utilities.GetUserInformation();
            if (user.IsSapEnabled && string.IsNullOrEmpty(user.SapUserId))
            {
                var sapEnabledErrorMsg = "SAP enabled but no SAP Id found. Please make sure the technician configuration in FSM is correct.";
                Logger.Error(sapEnabledErrorMsg);
                MessageBox.Show(sapEnabledErrorMsg);
            }
            var category = DocumentCategory.NATT;
            // Any type other than Confirmation renders the cover page, but only CoverPage also
            // changes the category, so other types keep NATT.
            var reportDocument = await (type == EvnovikReportTypes.Confirmation ? CreateCSA(wizardVm) : CreateCoverPage(wizardVm));

            if (type == EvnovikReportTypes.Confirmation)
            {
                category = confirmation.IsCustomerSignatureRequired ? DocumentCategory.SCSA : DocumentCategory.NCSA;
            }
            else if (type == EvnovikReportTypes.CoverPage)
            {
                category = wizardVm.CoverLetterStep.IsCustomerSignatureCaptured ? DocumentCategory.SCVR : DocumentCategory.NCVR;
            }

            // The sequence number is one more than the current attachment count; with two
            // attachments already present, the new file gets number 3.
            var systemName = AttachmentUtility.GetFileName(category, confirmation.AssignmentId, user.SapUserId, confirmation.Attachments.Count + 1, ".pdf");
            var fileName = StaticUtilities.LocalUserAppDataPath + "/BELDAVIK/AssignmentReports/" + systemName;
            if (reportDocument != null)
            {
                try
                {
                    // The export has to finish before AddGeneratedAttachment, because that method
                    // reads the written file for its size and checksum.
                    CrystalReportBaseUtility.GenerateReportDocumentPDF(reportDocument, fileName);
                    reportDocument.Close();
                    reportDocument.Dispose();
                    AddGeneratedAttachment(fileName, systemName, category, wizardVm.Assignment);

                    CustomerDetails customer = confirmation.ShipToCustomer;
                    // The customer name and location number are cleaned separately so each can
                    // safely be used as part of a folder name.
                    var directory = StaticUtilities.LocalUserAppDataPath + "/GeneratedDocuments/ServiceAssignments/" +
                                    (customer.Name).RemoveInvalidFileNameCharacters() + "_" + (customer.CustomerLocationNumber).RemoveInvalidFileNameCharacters() + "/";
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    if (type == EvnovikReportTypes.Confirmation)
                    {
                        // The ETA is formatted as year-month-day-hour-minute, and the whole file
                        // name is cleaned again because the customer name is part of it.
                        directory += (customer.Name + "_" + confirmation.ETA.ToString("yyyy-MM-dd-HH-mm") +
                                      "_" + confirmation.AssignmentId + ".pdf").RemoveInvalidFileNameCharacters();
                    }
                    else
                    {
                        directory += (customer.Name + "_" + confirmation.ETA.ToString("yyyy-MM-dd-HH-mm") +
                                      "_" + confirmation.AssignmentId + "_CoverPage" + ".pdf").RemoveInvalidFileNameCharacters();
                    }
                    // Overwrite is enabled, so generating again for the same customer, ETA and
                    // assignment replaces the earlier copy.
                    File.Copy(fileName, directory, true);
                }
                catch (IOException ex)
                {
                    var message = TranslationDictionary.GetText("ASSIGNMENT_SIGNATURES_ATTACHMENTS_ERROR");
                    Logger.Error(ex.ToString());
                    MessageBox.Show(message);
                }
            }
        }

        /// <summary>
        /// Builds an attachment record for the exported PDF and sends it to the assignment process
        /// service without waiting for the result.
        /// </summary>
        private static void AddGeneratedAttachment(string filePath, string systemName, DocumentCategory category, IAssignment assignment)
        {
            var checkSum = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IChecksumService>();
            IProxy<IAssignmentProcess> proxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            var info = new FileInfo(filePath);
            // Size is stored in kilobytes with two decimals; for example, 1536 bytes gives 1.5.
            var fileSize = Math.Round((info.Length / 1024.0), 2);
            IAssignmentAttachment attachment = proxy.Call(x => x.InitializeAssignmentAttachment());
            attachment.FileSize = fileSize;
            attachment.FilePath = filePath;
            attachment.Name = systemName;
            attachment.Assignment = assignment;
            attachment.AssignmentAttachmentType =
                ReferenceData.Instance.AssignmentAttachmentTypes.First(x => x.Code.Equals(category.ToString()));
            attachment.SystemName = systemName;
            attachment.CheckSumValue = checkSum.GetFileCheckSum(filePath);
            // BeginCall is given an empty callback, so this method returns before the service
            // confirms the add, and the returned id is ignored.
            proxy.BeginCall(x => x.AddAssignmentAttachment(attachment), (attachmentId) => { });
        }

        /// <summary>
        /// Works on a clone so the print-only address change never reaches the live confirmation
        /// shown in the wizard.
        /// </summary>
        private static string TransformXmlDataForPrint(WorkConfirmation confirmation)
        {
            WorkConfirmation clonedConfirmation = confirmation.Clone();
            if (confirmation.SalesOrg == "DE01" || confirmation.SalesOrg == "AT01")
            {
                // For sales orgs DE01 and AT01, Address5 is replaced with the localized country
                // description, which becomes null when no country code matches.
                clonedConfirmation.ShipToCustomer.Address5 = ReferenceData.Instance.Countries.FirstOrDefault(c => c.Code == clonedConfirmation.ShipToCustomer.Country)?.LocalizedDescription;
            }
            // Passes false where the summary report passes true, so the two reports serialize the
            // confirmation differently.
            return CsaParser.SaveToXml(clonedConfirmation, false);
        }
    }
}
