/*
 * Reads and writes Specification records through a shared data access component, opening a new
 * session for each call and disposing it before returning. Queries are loaded with ToList inside
 * the using block, so callers receive in-memory lists. For sync, GetChangedSpecifications and
 * GetChangedSpecificationsExist select records that have no server id or have DataHasChanged set,
 * and the download method writes server data through a named command with both flags cleared.
 * AddUpdateSpecification first looks for a record with the same device, certificate and source, so
 * that combination keeps a single id.
 */
#region [ Using Directives ]

#region [ .NET Namespaces ]
using System.Collections.Generic;
using System.Linq;
#endregion

#region [ Framework ]
using VALTEMEX.Data.Core;
#endregion

#region [ Valnolin.Client.DSM.Data ]

using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SpecificationService : ISpecificationService
    {
        private readonly IDataAccessComponent _dac;
        public SpecificationService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
		
		public IList<ISpecification> GetAllSpecifications()
		{
			using(var dal = _dac.Open())
			{
				// Soft-deleted rows are left out. The entities are loaded first, then cast to the
				// interface and copied into a second list.
				return (from m in dal.Query<Data.Entities.Specification>()
                            where m.IsDeleted == false
						select m).ToList().Cast<ISpecification>().ToList();
			}
		}

        public IList<ISpecification> GetChangedSpecifications()
        {
            using (var dal = _dac.Open())
            {
                // There is no IsDeleted filter here, so soft-deleted rows that are new or changed
                // are still returned for sync.
                return (from m in dal.Query<Data.Entities.Specification>()
                        where m.ServerId == null || m.DataHasChanged == true
                        select m).ToList().Cast<ISpecification>().ToList();
            }
        }

        public ISpecification GetSpecification(Core.Identifier<ISpecification> id)
        {
            using (var dal = _dac.Open())
            {
                return dal.Read<Data.Entities.Specification>(id.Id);
            }
        }

        /// <summary>
        /// The tuple items map in order to ServerId, DeviceId, Certificate, Source and Data. The
        /// row is always written as not deleted and unchanged, so it drops out of
        /// GetChangedSpecifications as long as a server id is given.
        /// </summary>
        public long AddUpdateSpecificationDownload(System.Tuple<long?, long, string, string, string> download)
        {
            using (var dal = _dac.Open())
            {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                {
                    dal.GetParameter("ServerId", download.Item1),
                    dal.GetParameter("DeviceId", download.Item2),
                    dal.GetParameter("Certificate", download.Item3),
                    dal.GetParameter("Source", download.Item4),
                    dal.GetParameter("Data", download.Item5),
                    dal.GetParameter("IsDeleted", false),
                    dal.GetParameter("DataHasChanged", false)
                };

                // The scalar result is read as int and widened to the long return value.
                return dal.ExecuteScalar<int>("AddUpdateSpecificationDownload", parameters);
            }
        }

        public IEnumerable<ISpecification> GetAllSpecificationsForCertificateAndCustomer(string certificate, string customerLocationCode)
        {
            // A blank or whitespace-only customer code becomes null, and the query treats null as
            // any customer. For example, "  " matches specifications from every device.
            if (string.IsNullOrWhiteSpace(customerLocationCode))
                customerLocationCode = null;

            using (var dal = _dac.Open())
            {
                // The certificate match ignores case because both sides are upper-cased, so "abc"
                // matches a stored "ABC".
                return (from s in dal.Query<Data.Entities.Specification>()
                        where s.Certificate.ToUpperInvariant() == certificate.ToUpperInvariant()
                                && s.IsDeleted == false
                                && (customerLocationCode == null || s.Device.Customer.LocationNumber == customerLocationCode)
                        select s).ToList().Cast<ISpecification>().ToList();

            }
        }

        public ISpecification GetSpecification(Core.Identifier<IDevice> deviceId, string certificate, string source)
        {
            using (var dal = _dac.Open())
            {
                // Returns the first match, or null when there is none. Deleted rows are not
                // excluded here.
                return (from s in dal.Query<Contracts.Entities.ISpecification>()
                        where s.Device.Id == deviceId.Id && s.Certificate == certificate && s.Source == source
                        select s).FirstOrDefault();
            }
        }

        public ISpecification AddUpdateSpecification(ISpecification specification)
        {
            using (var dal = _dac.Open())
            {
                // This lookup opens its own session, separate from dal. When a match is found, its
                // id is copied onto the incoming object so the save targets that record.
                var existing = GetSpecification(specification.Device.EntityId, specification.Certificate, specification.Source);
                if (existing != null)
                    specification.EntityId.Id = existing.EntityId.Id;

                // The cast requires the concrete Specification entity. Any other ISpecification
                // implementation throws InvalidCastException.
                specification.EntityId.Id = ((Specification)specification).Save(dal);
                return specification;
            }
        }

        public void DeleteSpecification(ISpecification specification)
        {
            using (var dal = _dac.Open())
            {
                dal.Delete(specification);
            }
        }

        public bool GetChangedSpecificationsExist()
        {
            using(var dal = _dac.Open())
            {
                // Records without a server id or edited since the last sync are checked here,
                // matching GetChangedSpecifications.
                return dal.Query<Data.Entities.Specification>().Where(se => se.ServerId == null || se.DataHasChanged == true).Any();
            }
        }

        public void BulkLoadSpecificationsFromFile(string path)
        {
            using (var dal = _dac.Open())
            {
                // Builds a bulk-load command for the Specification table from the file at path and
                // runs it with no parameters.
                var cmd = Common.Utility.GetBulkLoadScript("Specification", path);
                dal.Execute(cmd, null);
            }
        }

        public IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId)
        {
            using (var dal = _dac.Open())
            {
                return (from s in dal.Query<Data.Entities.Specification>()
                        where s.Device.Id == deviceId
                        select s).ToList().Cast<ISpecification>().ToList();
            }
        }

        public IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType)
        {
            using (var dal = _dac.Open())
            {
                // A deviceId of 0 and a null or empty documentType each act as wildcards. For
                // example, (0, "") returns every specification, deleted ones included.
                var list = (from s in dal.Query<Data.Entities.Specification>()
                            where (s.Device.Id == deviceId || deviceId == 0)
                                    && (s.Certificate == documentType || string.IsNullOrEmpty(documentType))
                            select s).ToList().Cast<ISpecification>();

                // This filter runs in memory and keeps only records whose Data has a root element
                // named DocGeneratorSpecificationData. Null Data or a missing root excludes the
                // record. The Where is deferred and runs when the caller enumerates.
                return list.Where(s =>
                    {
                        return s.Data?.DocumentElement != null && s.Data.DocumentElement.Name == "DocGeneratorSpecificationData";
                    });
            }
        }
    }
}
