/*
 * Converts a service assignment between its data-layer form and its business entity, field by
 * field in both directions. Identifiers, XML payloads, customer details, signatures, dates and
 * status flags are carried as they are. The status and type references go through their own
 * ToBusinessEntity/ToDataEntity translations. The cover page is the one field whose shape changes:
 * it is XML on the data side and a CoverPage object on the business side. Both methods return null
 * for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using System.Xml.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    /// <summary>
    /// The class is internal, so these extension methods are reachable only within this assembly.
    /// </summary>
    internal static class AssignmentTranslations
    {
        public static IAssignment ToBusinessEntity(this Data.Contracts.Entities.IAssignment entity)
        {
            if (entity == null)
                return null;

            // AssignmentType goes through AssignmentTypeTranslations, which returns null for a
            // null type, so an assignment without a type becomes a business assignment whose
            // AssignmentType is null.
            return new Assignment()
            {
                EntityId = entity.EntityId.ToType<IAssignment>(),
                CSAAssignmentIdentifier = entity.CSAAssignmentIdentifier,
                CSAServiceOrderIdentifier = entity.CSAServiceOrderIdentifier,
                AssignmentXml = entity.AssignmentXml,
               CSAXml = entity.CSAXml,
                EmailXml = entity.EmailXml,
                AssignmentStatus = entity.AssignmentStatus.ToBusinessEntity(),
                AssignmentType = entity.AssignmentType.ToBusinessEntity(),
                ETA = entity.ETA,
                Duration = entity.Duration,
                CustomerName = entity.CustomerName,
                CustomerAddress = entity.CustomerAddress,
                CustomerCity = entity.CustomerCity,
                CustomerCountry = entity.CustomerCountry,
                CustomerPostalCode = entity.CustomerPostalCode,
                CustomerStateProvince = entity.CustomerStateProvince,
                WorkDescription = entity.WorkDescription,
                CustomerSignature = entity.CustomerSignature,
                TechnicianSignature = entity.TechnicianSignature,
                CreatedLocally = entity.CreatedLocally,
                IsInFinalStatus = entity.IsInFinalStatus,
                CoverPage = entity.CoverPageXml.DeserializeFromXmlTo<VALTEMEX.Core.ServiceAssignmentSerialization.CoverPage>(),
                LastUpdateDate = entity.LastUpdateDate,
                CsaDate = entity.CsaDate,
                CustomerLocationNumber = entity.CustomerLocationNumber,
                AssignmentIObjects = entity.AssignmentIObjects,
                CSAIObjects = entity.CSAIObjects
            };
        }

        public static Data.Contracts.Entities.IAssignment ToDataEntity(this IAssignment entity)
        {
            if (entity == null) return null;
            // The fields assigned below replace whatever the resolved implementation initialised,
            // and any property not listed keeps its default.
            Data.Contracts.Entities.IAssignment result = Container.Current.Resolve<Data.Contracts.Entities.IAssignment>();
            result.EntityId.Id = entity.EntityId.Id;
            result.CSAAssignmentIdentifier = entity.CSAAssignmentIdentifier;
            result.CSAServiceOrderIdentifier = entity.CSAServiceOrderIdentifier;
            result.AssignmentXml = entity.AssignmentXml;
            result.CSAXml = entity.CSAXml;
            result.EmailXml = entity.EmailXml;
            // Nested references are translated rather than assigned, so the data assignment holds
            // data-layer status and type objects; a null AssignmentType stays null.
            result.AssignmentStatus = entity.AssignmentStatus.ToDataEntity();
            result.AssignmentType = entity.AssignmentType.ToDataEntity();
            result.ETA = entity.ETA;
            result.Duration = entity.Duration;
            result.CustomerName = entity.CustomerName;
            result.CustomerAddress = entity.CustomerAddress;
            result.CustomerCity = entity.CustomerCity;
            result.CustomerCountry = entity.CustomerCountry;
            result.CustomerPostalCode = entity.CustomerPostalCode;
            result.CustomerStateProvince = entity.CustomerStateProvince;
            result.WorkDescription = entity.WorkDescription;
            result.CustomerSignature = entity.CustomerSignature;
            result.TechnicianSignature = entity.TechnicianSignature;
            result.CreatedLocally = entity.CreatedLocally;
            result.IsInFinalStatus = entity.IsInFinalStatus;
            // SerializeToXml is called as a static method with an explicit type argument and pairs
            // with the DeserializeFromXmlTo<CoverPage> call in ToBusinessEntity; this is the only
            // field converted between representations.
            result.CoverPageXml = VALTEMEX.Core.Extensions.SerializeToXml<VALTEMEX.Core.ServiceAssignmentSerialization.CoverPage>(entity.CoverPage);
            result.LastUpdateDate = entity.LastUpdateDate;
            result.CsaDate = entity.CsaDate;
            result.CustomerLocationNumber = entity.CustomerLocationNumber;
            // AssignmentIObjects and CSAIObjects are assigned as they are, without translation in
            // either direction.
            result.AssignmentIObjects = entity.AssignmentIObjects;
            result.CSAIObjects = entity.CSAIObjects;
            return result;
        }
    }
}
