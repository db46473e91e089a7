/*
 * Reads and writes tracking records that pair a data type and customer location number with a
 * sequence number and an optional time stamp. Reads query the IEvnovikDataUpdateTracking interface
 * directly and return a materialized list, so the scope can close before callers use it. Saving
 * sends the whole batch to a stored procedure in one call, as a list parameter.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using NHibernate;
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
            using (var dac = _dac.Open())
            {
                return dac.Query<IEvnovikDataUpdateTracking>().Where(x => x.DataType == type).ToList();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber)
        {
            using (var dac = _dac.Open())
            {
                return dac.Query<IEvnovikDataUpdateTracking>().Where(x => x.DataType == type && x.CustomerLocationNumber == customerLocationNumber).ToList();
            }
        }

        public IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp()
        {
            using (var dac = _dac.Open())
            {
                // Only rows whose TimeStamp has a value are returned; rows with a null stamp are
                // skipped.
                return dac.Query<IEvnovikDataUpdateTracking>().Where(x => x.TimeStamp.HasValue).ToList();
            }
        }

        public void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data)
        {
            using (var dac = _dac.Open())
            {
                // Each input is copied into an EvnovikDataUpdateTrackingType carrying just the
                // four fields the procedure takes. A null list makes Select throw, and an empty
                // list still runs the procedure with no entities.
                var trackingTypes = data
                    .Select(x => new EvnovikDataUpdateTrackingType
                    {
                        CustomerLocationNumber = x.CustomerLocationNumber,
                        DataType = x.DataType,
                        SequenceNumber = x.SequenceNumber,
                        TimeStamp = x.TimeStamp
                    })
                    .ToList();

                // The named parameter :Entities must match the name passed to
                // SetEvnovikDataUpdateTrackingListParameter.
                var entities = dac.Session.CreateSQLQuery("EXEC AddOrUpdateEvnovikDataUpdateTracking @Entities = :Entities");

                entities.SetEvnovikDataUpdateTrackingListParameter("Entities", trackingTypes);
                // ExecuteUpdate runs the EXEC, and its row count is not used.
                entities.ExecuteUpdate();
            }
        }
    }
}
