/*
 * Declares specification handling: initialize, add/update and delete, and lookups by identifier or
 * by device, certificate and source. It also covers customer- and device-scoped listings, change
 * tracking through the changed-list and exists members, and bulk loading from a file path.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ISpecificationProcess
    {
        ISpecification InitializeSpecification();

        ISpecification AddUpdateSpecification(ISpecification specification);

        IList<ISpecification> GetAllSpecifications();

        IList<ISpecification> GetChangedSpecifications();

        ISpecification GetSpecification(Identifier<ISpecification> id);

        /// <summary>
        /// The download tuple is (long?, long, string, string, string); only its first element is
        /// nullable, so callers may pass null there.
        /// </summary>
        long AddUpdateSpecificationDownload(Tuple<long?, long, string, string, string> download);

        /// <summary>
        /// Overload of GetSpecification keyed by a device identifier plus certificate and source
        /// strings, instead of a specification identifier.
        /// </summary>
        ISpecification GetSpecification(Identifier<IDevice> deviceId, string certificate, string source);

        IEnumerable<ISpecification> GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationCode);

        void DeleteSpecification(ISpecification specification);

        /// <summary>
        /// Returns a bool, so callers can test for changes without fetching the changed list.
        /// </summary>
        bool GetChangedSpecificationsExist();

        void BulkLoadSpecificationsFromFile(string path);

        IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId);

        IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType);
    }
}
