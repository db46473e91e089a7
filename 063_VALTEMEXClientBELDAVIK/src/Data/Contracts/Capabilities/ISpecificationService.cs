using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing an Specification entity from/to
    /// persistent storage.
    /// </summary>
    internal interface ISpecificationService
    {
        /// <summary>
        /// Gets all Specifications from persistent storage.
        /// </summary>
        /// <returns>All Specifications from persistent storage.</returns>
        IList<ISpecification> GetAllSpecifications();

        /// <summary>
        /// Gets changed Specifications from local storage.
        /// </summary>
        /// <returns>Returns specification list on success.</returns>
        IList<ISpecification> GetChangedSpecifications();

        /// <summary>
        /// Gets a Specification from persistent storage.
        /// </summary>
        /// <param name="id">Identifier of the Specification to retrieve.</param>
        /// <returns>Returns a Specification from persistent storage.</returns>
        ISpecification GetSpecification(Identifier<ISpecification> id);

        /// <summary>
        /// AddUpdate Specification Download.
        /// </summary>
        /// <param name="download">The Specification Download.</param>
        /// <returns>Return the Local Id on success.</returns>
        long AddUpdateSpecificationDownload(Tuple<long?, long, string, string, string> download);

        /// <summary>
        /// Gets a Specification from persistent storage.
        /// </summary>
        /// <param name="deviceId">The device id for the specification.</param>
        /// <param name="certificate">The specification certificate to get.</param>
        /// <param name="source">The source of the spec either DGS or SAP.</param>
        /// <returns>Returns a Specification from persistent storage.</returns>
        ISpecification GetSpecification(Identifier<IDevice> deviceId, string certificate, string source);

        /// <summary>
        /// Gets all specifications for a particular certificate and customer.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="customerLocationCode">The customer Location Code.</param>
        /// <returns>Returns all specifications matching the criteria.</returns>
        IEnumerable<ISpecification> GetAllSpecificationsForCertificateAndCustomer(string certificate, string customerLocationCode);

        /// <summary>
        /// Adds or updates a specification.
        /// </summary>
        /// <param name="specification">The specification to add or update.</param>
        /// <returns>Returns the added or updated specification.</returns>
        ISpecification AddUpdateSpecification(ISpecification specification);

        /// <summary>
        /// Deletes a specificiation in local storage.
        /// </summary>
        /// <param name="specification">The specification to delete.</param>
        void DeleteSpecification(ISpecification specification);

        /// <summary>
        /// Returns true if any changed Specifications exist in local storage.
        /// </summary>
        /// <returns>Returns true if changed Specifications exist in local storage.</returns>
        bool GetChangedSpecificationsExist();

        /// <summary>
        /// Imports Specification data from an XML file.
        /// </summary>
        /// <param name="path">The file path.</param>
        void BulkLoadSpecificationsFromFile(string path);

        /// <summary>
        /// Gets the doc generator metric/english specifications.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="documentType">Type of the document.</param>
        /// <returns>Returns the list of the specifications.</returns>
        IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType);

        /// <summary>
        /// Gets all specifications for device.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>Return all specification on success.</returns>
        IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId);
    }
}
