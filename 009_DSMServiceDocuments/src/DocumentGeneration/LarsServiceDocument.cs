/*
 * Service document variant that differs from ServiceDocumentBase in two steps. It builds its
 * output document through the Lars-specific initializer. It also adds one extra data set, a
 * repeater set derived from the root data set, to report generation.
 */
using System.Collections.Generic;
using System.Data;
using DSMServiceDocuments.CrystalReport;
using DSMServiceDocuments.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using DSMServiceDocuments.Configuration;

namespace DSMServiceDocuments.DocumentGeneration
{
    internal class LarsServiceDocument : ServiceDocumentBase
    {
        public LarsServiceDocument(IServiceDocumentQueue inputServiceDocumentFile, ServiceDocument serviceDocumentDefinition,
            ServiceDocumentConfiguration serviceDocumentConfiguration, bool isSapEnabled) :
            base(inputServiceDocumentFile, serviceDocumentDefinition, serviceDocumentConfiguration, isSapEnabled)
        {

        }

        protected override void InitializeOutputServiceDocument()
        {
            // Replaces the output document with the one built from the input file, the SAP flag
            // and the queue entry.
            OutputServiceDocument = ServiceDocumentData.InitializeServiceDocumentForLars(InputFile, IsSapEnabled, InputServiceDocumentFile);
        }

        protected override IEnumerable<DataSet> GetAdditionalDataSets(DataSet rootDataSet)
        {
            // Because of yield, the repeater set is built only when the caller enumerates the
            // result, and each enumeration builds it again.
            yield return CrystalReportUtility.BuildLarsRepeaterDataSet(rootDataSet);
        }
    }
}
