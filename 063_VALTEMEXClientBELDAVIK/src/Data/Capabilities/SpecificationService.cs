/*
 * Reads and writes Specification rows through an injected data access component, and each call
 * opens its own session and disposes it before returning. Query results are turned into lists
 * inside that session, so callers never enumerate over a closed connection. For sync, the
 * changed-row queries pick out rows that lack a ServerId or are flagged DataHasChanged, and the
 * download and bulk-load methods write incoming data through a named command or a generated
 * script. AddUpdateSpecification uses the device, certificate and source lookup to decide whether
 * Save updates an existing row or adds a new one.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// The Client Specification Service
    /// </summary>
    /// <seealso cref="VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ISpecificationService" />
    internal class SpecificationService : ISpecificationService
    {
        #region Private Members

        /// <summary>
        /// Session factory shared by every method; no other state is kept between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SpecificationService"/> class.
        /// </summary>
        /// <param name="dac">The dac.</param>
        public SpecificationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Rows with IsDeleted set are left out. The first ToList runs the query while the session
        /// is open, and the second gives a list typed to the interface.
        /// </summary>
        public IList<ISpecification> GetAllSpecifications()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Specification>().Where(m => !m.IsDeleted).ToList().Cast<ISpecification>().ToList();
            }
        }

        /// <summary>
        /// Unlike GetAllSpecifications there is no IsDeleted filter, so soft-deleted rows come back
        /// too when they lack a ServerId or are flagged as changed.
        /// </summary>
        public IList<ISpecification> GetChangedSpecifications()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Specification>().Where(m => m.ServerId == null || m.DataHasChanged == true).ToList().Cast<ISpecification>().ToList();
            }
        }

        public ISpecification GetSpecification(Identifier<ISpecification> id)
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Read<Specification>(id.Id);
            }
        }

        /// <summary>
        /// The tuple items map in order to ServerId, DeviceId, Certificate, Source and Data, and
        /// only ServerId may be null.
        /// </summary>
        public long AddUpdateSpecificationDownload(System.Tuple<long?, long, string, string, string> download)
        {
            using (var dataAccess = _dac.Open())
            {
                // IsDeleted and DataHasChanged are both passed as false, so the written row is not
                // flagged as a local edit and has no soft delete set.
                List<VALTEMEX.Data.Core.Interfaces.IParameter> parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>()
                {
                    dataAccess.GetParameter("ServerId", download.Item1),
                    dataAccess.GetParameter("DeviceId", download.Item2),
                    dataAccess.GetParameter("Certificate", download.Item3),
                    dataAccess.GetParameter("Source", download.Item4),
                    dataAccess.GetParameter("Data", download.Item5),
                    dataAccess.GetParameter("IsDeleted", false),
                    dataAccess.GetParameter("DataHasChanged", false),
                };

                // The scalar is read as an int and widened to the long return value.
                return dataAccess.ExecuteScalar<int>("AddUpdateSpecificationDownload", parameters, true);
            }
        }

        public IEnumerable<ISpecification> GetAllSpecificationsForCertificateAndCustomer(string certificate, string customerLocationCode)
        {
            // A null, empty or whitespace customer code becomes null, and a null code makes the
            // customer clause below match every row.
            if (string.IsNullOrWhiteSpace(customerLocationCode))
            {
                customerLocationCode = null;
            }

            using (var dataAccess = _dac.Open())
            {
                // Certificates are compared after both sides are upper-cased, so "ab-1" matches
                // "AB-1". The customer location number must match exactly and is reached through
                // the Device and Customer navigations.
                return dataAccess.Query<Specification>().Where(s => s.Certificate.ToUpperInvariant() == certificate.ToUpperInvariant() && !s.IsDeleted && (customerLocationCode == null || s.Device.Customer.LocationNumber == customerLocationCode)).ToList().Cast<ISpecification>().ToList();
            }
        }

        /// <summary>
        /// Gets the specification.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="certificate">The certificate.</param>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public ISpecification GetSpecification(Identifier<IDevice> deviceId, string certificate, string source)
        {
            using (var dataAccess = _dac.Open())
            {
                // Certificate and source must match exactly and there is no IsDeleted filter, so a
                // soft-deleted row is still found. Only the first match is returned, or null when
                // none matches.
                return dataAccess.Query<ISpecification>().Where(s => s.Device.Id == deviceId.Id && s.Certificate == certificate && s.Source == source).FirstOrDefault();
            }
        }

        /// <summary>
        /// Adds the update specification.
        /// </summary>
        /// <param name="specification">The specification.</param>
        /// <returns></returns>
        public ISpecification AddUpdateSpecification(ISpecification specification)
        {
            using (var dataAccess = _dac.Open())
            {
                // This lookup goes through GetSpecification, which opens a second session while
                // this one is still open.
                ISpecification dbSpecification = GetSpecification(specification.Device.EntityId, specification.Certificate, specification.Source);

                // When a row with the same device, certificate and source exists, its Id is copied
                // onto the incoming entity, so Save writes over that row instead of adding a
                // duplicate.
                if (dbSpecification != null)
                {
                    specification.EntityId.Id = dbSpecification.EntityId.Id;
                }

                // The cast throws InvalidCastException for any ISpecification that is not a
                // Specification. The Id that Save returns is stored on the same object the method
                // returns.
                specification.EntityId.Id = ((Specification)specification).Save(dataAccess);

                return specification;
            }
        }
        /// <summary>
        /// Deletes the specification.
        /// </summary>
        /// <param name="specification">The specification.</param>
        public void DeleteSpecification(ISpecification specification)
        {
            using (var dataAccess = _dac.Open())
            {
                dataAccess.Delete(specification);
            }
        }

        /// <summary>
        /// Gets the changed specifications exist.
        /// </summary>
        /// <returns></returns>
        public bool GetChangedSpecificationsExist()
        {
            using (var dataAccess = _dac.Open())
            {
                // Rows without a ServerId count here, as do edits to rows the server already has,
                // matching GetChangedSpecifications.
                return dataAccess.Query<Specification>().Any(se => se.ServerId == null || se.DataHasChanged == true);
            }
        }

        public void BulkLoadSpecificationsFromFile(string path)
        {
            using (var dataAccess = _dac.Open())
            {
                // Utility builds the script from the table name and the file path, and it runs
                // with no parameters.
                dataAccess.Execute(Utility.GetBulkLoadScript("Specification", path), null, false);
            }
        }

        public IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId)
        {
            using (var dataAccess = _dac.Open())
            {
                // There is no IsDeleted filter, so soft-deleted rows for the device are included.
                return dataAccess.Query<Specification>().Where(s => s.Device.Id == deviceId).ToList().Cast<ISpecification>().ToList();
            }
        }

        public IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType)
        {
            using (var dataAccess = _dac.Open())
            {
                // A deviceId of 0 drops the device clause and a null or empty documentType drops
                // the certificate clause, so (0, "") takes every row from the database. The
                // root-element test runs in memory after materializing: it keeps only rows whose
                // Data has a root named DocGeneratorSpecificationData, and drops rows with null
                // Data.
                return dataAccess.Query<Specification>()
                    .Where(s => (s.Device.Id == deviceId || deviceId == 0) && (s.Certificate == documentType || string.IsNullOrEmpty(documentType)))
                    .ToList().Cast<ISpecification>().ToList()
                    .Where(s => (s.Data?.DocumentElement != null &&
                                    s.Data.DocumentElement.Name == "DocGeneratorSpecificationData") ? true : false);
            }
        }
        #endregion
    }
}
