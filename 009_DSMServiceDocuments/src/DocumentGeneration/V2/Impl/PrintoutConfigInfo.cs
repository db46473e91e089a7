/*
 * Turns a document configuration's relative file names into full paths under one definition
 * folder. Each path property returns null when its configured name is empty. The default
 * translation is the first listed translation, and reading it with none configured throws.
 * `ReportConfigProvider` supplies the folder.
 */
using System;
using System.IO;
using DSMServiceDocuments.Configuration;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
    public class PrintoutConfigInfo : IPrintoutConfigInfo
    {
        private readonly ServiceDocumentConfiguration _documentConfiguration;
        private readonly string _definitionFolder;

        public PrintoutConfigInfo( string definitionFolder, ServiceDocumentConfiguration documentConfiguration )
        {
            _documentConfiguration = documentConfiguration;
            _definitionFolder = definitionFolder;
        }

        /// <summary>
        /// With folder "Defs\Cert" and schema name "a.xsd", the result is "Defs\Cert\a.xsd".
        /// `Path.Combine` returns the name alone if it is already a rooted path.
        /// </summary>
        public string InputSchema => !string.IsNullOrEmpty( _documentConfiguration.SchemaFileName ) ? Path.Combine( _definitionFolder, _documentConfiguration.SchemaFileName ) : null;

        public string DocumentTemplate => !string.IsNullOrEmpty( _documentConfiguration.DocumentTemplate ) ? Path.Combine( _definitionFolder, _documentConfiguration.DocumentTemplate ) : null;

        public string InputTransform => !string.IsNullOrEmpty( _documentConfiguration.TransformFileName ) ? Path.Combine( _definitionFolder, _documentConfiguration.TransformFileName ) : null;

        /// <summary>
        /// The first entry of `AvailableTranslations` is treated as the default language, so the
        /// order of that list matters.
        /// </summary>
        public string GetDefaultLanguageTranslationFilePath()
        {
            if (_documentConfiguration.AvailableTranslations.Count == 0)
                throw new InvalidOperationException( "No translations available for this document" );
            return Path.Combine( _definitionFolder, _documentConfiguration.AvailableTranslations[0].FileName );
        }
    }
}
