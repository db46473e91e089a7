/*
 * Converts a client-side assignment entity into the service Assignment contract as an extension
 * method, copying identifiers, XML payloads, customer details and scheduling fields one to one.
 */
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using IAssignmentEntity = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAssignment;

namespace DSMSync.Processes.InFieldAutomation.Translations
{
    public static class AssignmentTranslations
    {
        #region Translate To Service

        public static Assignment ToServiceEntity(this IAssignmentEntity entity)
        {
            // A null entity yields null rather than an exception, and any Assignment property not
            // listed here keeps its default.
            if (entity == null)
                return null;

            return new Assignment()
            {
                CSAAssignmentIdentifier = entity.CSAAssignmentIdentifier,
                CSAServiceOrderIdentifier = entity.CSAServiceOrderIdentifier,
                CSAXml = entity.CSAXml,
                EmailXml = entity.EmailXml,
                AssignmentXml = entity.AssignmentXml,
                CustomerName = entity.CustomerName,
                CustomerAddress = entity.CustomerAddress,
                CustomerCity = entity.CustomerCity,
                ETA = entity.ETA,
                Duration = entity.Duration,
                WorkDescription = entity.WorkDescription,
                CsaDate = entity.CsaDate,
            };
        }
        #endregion TranslateToService
    }
}
