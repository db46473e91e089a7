using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with Specification entity
	/// </summary>
	public interface ISpecificationService
	{
		IList<ISpecification> GetAllSpecifications();
        /// <summary>
        /// Specifications changed locally since the last upload; GetChangedSpecificationsExist
        /// gives a cheap check first.
        /// </summary>
        IList<ISpecification> GetChangedSpecifications();

		ISpecification GetSpecification(Identifier<ISpecification> id);

		/// <summary>
		/// The tuple elements are not named here; callers must follow the implementation's order.
		/// </summary>
		long AddUpdateSpecificationDownload(Tuple<long?, long, string, string, string> download);

		/// <summary>
		/// A specification is identified by device, certificate and source together.
		/// </summary>
		ISpecification GetSpecification(Identifier<IDevice> deviceId, string certificate, string source);

		/// <summary>
		/// Filters on certificate and customer location code.
		/// </summary>
		IEnumerable<ISpecification> GetAllSpecificationsForCertificateAndCustomer(string certificate, string customerLocationCode);

		ISpecification AddUpdateSpecification(ISpecification specification);

		void DeleteSpecification(ISpecification specification);

		bool GetChangedSpecificationsExist();

		/// <summary>
		/// Loads specifications in bulk from a file path.
		/// </summary>
		void BulkLoadSpecificationsFromFile(string path);

		IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId);

        /// <summary>
        /// Get all specifications for a device by specific document type.
        /// This method is intended for generating documents that use lowest pass and highest pass for certain document types.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="documentType"> The document type in which the specification belongs.</param>
        /// <returns> IEnumerable of specifications of the given document type. </returns>
        IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType);
    }
}
