using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    // ReSharper disable UnusedMember.Global
    internal class ServiceDocumentTypeService : IServiceDocumentTypeService
    {
        /// <summary>
        /// Each method opens and disposes its own session, so entities returned here are not
        /// tracked by a later save.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// The constructor for the service document type service.
        /// </summary>
        /// <param name="dac">The data access component.</param>
        public ServiceDocumentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Gets a service document type.
        /// </summary>
        /// <param name="typeId">The identifier of the service document type.</param>
        /// <returns>The required service document type.</returns>
        public IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId)
        {
            using (var ds = _dac.Open())
            {
                // A lookup that finds no match returns null instead of throwing.
                return ds.Query<IServiceDocumentType>().Where(s => s.Id == typeId.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a service document type based on the display name.
        /// </summary>
        /// <param name="name">The display name of the service document type.</param>
        /// <returns>The computed service document type.</returns>
        public IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name)
        {
            using (var ds = _dac.Open())
            {
                // Display names are compared by exact equality; when several types share one, only
                // the first match is used.
                return ds.Query<IServiceDocumentType>().Where(s => s.DisplayName == name).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a service document type based on the system name.
        /// </summary>
        /// <param name="name">The system name of the service document type.</param>
        /// <returns>The computed service document type.</returns>
        public IServiceDocumentType GetServiceDocumentTypeBySystemName(string name)
        {
            using (var ds = _dac.Open())
            {
                // System names are matched exactly here; GetServiceDocumentsByType in the queue
                // service filters queues on the same SystemName.
                return ds.Query<IServiceDocumentType>().Where(s => s.SystemName == name).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets all of the service document types.
        /// </summary>
        /// <returns>A list of the service document types.</returns>
        public IList<IServiceDocumentType> GetAllServiceDocumentTypes()
        {
            using (var ds = _dac.Open())
            {
                // The list is built while the session is open, because a deferred query could not
                // run after disposal.
                return ds.Query<IServiceDocumentType>().Select(c => c).ToList();
            }
        }

        /// <summary>
        /// Adds or updates the service document type. As serviceDocumentType.Id.Id is mapped to database id key, NHibernate is used to update actually service document type instead of adding database row
        /// </summary>
        /// <param name="serviceDocumentType">The service document type to be saved.</param>
        /// <returns>The identifier of the saved service document type.</returns>
        public long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType)
        {
            using (var ds = _dac.Open())
            {
                // Save is given the whole entity; whether it adds a row or updates one depends on
                // the identifier already on it, as the summary describes. The returned long is the
                // stored key.
                return ds.Save(serviceDocumentType);
            }
        }
    }
}
