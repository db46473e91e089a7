using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using System.IO;
using System.Xml;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels;
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    public class DocGenFixService : IDocGenFixService
    {
        public XmlReader FixDocGenDocument( IServiceDocumentQueue document, XmlReaderSettings readerSettings, IPrintoutConfigInfo printoutConfigInfo )
        {
            //This is a workaround to fix a document broken by the DocGenerator.
            var userTranslationFilePath = StaticUtilities.LocalUserAppDataPath + @"\DocGenerator\Translations\ENU-UI.xml";
            // Translations load from the first configured translation file plus a per-user UI
            // translation file.
            MainViewModel vm = new MainViewModel( printoutConfigInfo.GetDefaultLanguageTranslationFilePath(), userTranslationFilePath );
            DocGeneratorDocumentViewModel doc = new DocGeneratorDocumentViewModel( false );
            // Loading fails unless the status is Released; this works for release candidates as
            // well.
            doc.Status = DocumentStatus.Released; //status must be released otherwise we get errors while loading. this does even work for release candidate.
            doc.InitDocGenerator( printoutConfigInfo.DocumentTemplate, document.FilePath, false );
            vm.CurrentDoc = doc;

            // Must run after CurrentDoc is set, otherwise keys appear instead of real names.
            vm.UpdateTranslations(); // translation must be update afterwards otherwise we do have keys instrad of real names.

            // Generates the report from the last page of the document.
            return XmlReader.Create( new StringReader( XmlReportGeneratorWriter.GenerateXmlFileForCrystalReport( doc, doc.LastPageIndex ) ), readerSettings );
           
        }
    }
}
