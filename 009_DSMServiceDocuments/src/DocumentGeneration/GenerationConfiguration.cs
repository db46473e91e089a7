/*
 * Holds settings for document generation: translation, printer name and service provider flags.
 * Default fills only PrinterName, taking it from the local print server's default queue.
 */
using DSMServiceDocuments.Configuration;
using System;
using System.Printing;

namespace DSMServiceDocuments.DocumentGeneration {
    internal class GenerationConfiguration {
        public CommonTranslation Language { get; set; }

        public string PrinterName { get; set; }

        public static GenerationConfiguration Default() {
            // Any failure while reading the default queue is rethrown as PrintExceptionWrapper,
            // with the original kept as the inner exception.
            try {
                return new GenerationConfiguration {
                    PrinterName = LocalPrintServer.GetDefaultPrintQueue().FullName,
                };
            }
            catch (Exception e) {
                throw new PrintExceptionWrapper(e);
            }
        }

        public bool IsDocumentSpecificServiceProvider { get; set; }
        public string ServiceProviderNumber { get; set; }
    }
}
