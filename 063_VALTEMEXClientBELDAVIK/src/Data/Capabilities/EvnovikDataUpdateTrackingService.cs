/*
 * Reads and saves tracking records that pair a data type with a customer location number, a
 * sequence number and an optional time stamp. The three read methods filter the
 * IEvnovikDataUpdateTracking query by type, by type and location, or by the presence of a time
 * stamp, each returning a list built before its session closes. SaveDataUpdateTracking sends a
 * whole batch to the database in one statement.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class EvnovikDataUpdateTrackingService : IEvnovikDataUpdateTrackingService
    {
        private readonly IDataAccessComponent _dac;

        public EvnovikDataUpdateTrackingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IEvnovikDataUpdateTracking> GetByType(string type)
        {
            using (var access = _dac.Open())
            {
                return access.Query<IEvnovikDataUpdateTracking>().Where(x => x.DataType == type).ToList();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber)
        {
            using (var access = _dac.Open())
            {
                return access.Query<IEvnovikDataUpdateTracking>().Where(x => x.DataType == type && x.CustomerLocationNumber == customerLocationNumber).ToList();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp()
        {
            using (var access = _dac.Open())
            {
                // Rows whose TimeStamp is null are left out.
                return access.Query<IEvnovikDataUpdateTracking>().Where(x => x.TimeStamp.HasValue).ToList();
            }
        }

        public void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data)
        {
            using (var access = _dac.Open())
            {
                // Each item is copied into an EvnovikDataUpdateTrackingType with the same four
                // values, the form the list parameter below takes; a null data argument makes
                // Select throw.
                var updateData = data.Select(x => new EvnovikDataUpdateTrackingType
                                                  {
                                                      CustomerLocationNumber = x.CustomerLocationNumber,
                                                      DataType = x.DataType,
                                                      SequenceNumber = x.SequenceNumber,
                                                      TimeStamp = x.TimeStamp
                                                  }).ToList();

                // The whole list goes as one parameter to a single EXEC, so a batch of any size is
                // one round trip; an empty list is still sent.
                access.Session.CreateSQLQuery("EXEC AddOrUpdateEvnovikDataUpdateTracking @Entities = :Entities")
                      .SetEvnovikDataUpdateTrackingListParameter("Entities", updateData)
                      .ExecuteUpdate();
            }
        }
    }
}
