/*
 * Reads and writes dimensioning configuration records for devices, one data access session per
 * method. The methods follow the same pattern as the barcode configuration service: lookups by
 * device or by serial number plus customer location, and an upsert keyed on the device. A record
 * counts as changed when DataHasChanged is true or ServerId is null, and the changed flag is
 * cleared one record at a time. Downloaded data is flattened into explicitly typed parameters for
 * a named scalar command. The constructor also keeps the length and speed unit-of-measure services
 * and the dimensioner type localization service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Type;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Common;


namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class DeviceDimensioningConfigurationService : IDeviceDimensioningConfigurationService
    {
        private readonly IDataAccessComponent _dac;
        private readonly ILengthUnitOfMeasureService _luof;
        private readonly ISpeedUnitOfMeasureService _suof;
        private readonly IDimensionerTypeLocalizationService _dtls;

        public DeviceDimensioningConfigurationService(IDataAccessComponent dac, ISpeedUnitOfMeasureService suof, ILengthUnitOfMeasureService luof, IDimensionerTypeLocalizationService dtls)
        {
            _dac = dac;
            _luof = luof;
            _suof = suof;
            _dtls = dtls;
        }

        /// <summary>
        /// Returns the first record for the device, or null when none exists.
        /// </summary>
        public IDeviceDimensioningConfiguration GetDeviceDimensioningConfigurationByDevice(long deviceId)
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceDimensioningConfiguration>()
                          .Where(c => c.Device.Id == deviceId)
                          .FirstOrDefault();
            }
        }

        /// <summary>
        /// The argument must be a DeviceDimensioningConfiguration, because it is cast to that type
        /// before Save.
        /// </summary>
        public IDeviceDimensioningConfiguration AddUpdateDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (var dao = _dac.Open())
            {
                var existing = dao.Query<DeviceDimensioningConfiguration>()
                        .FirstOrDefault(m => m.Device.Id == deviceDimensioningConfiguration.Device.Id);
                // Reusing the stored row's id means the device's existing row is passed to Save
                // rather than a second row for the same device. Example: device 3 has row 10, so
                // the argument's id becomes 10.
                if (existing != null)
                {
                    deviceDimensioningConfiguration.EntityId.Id = existing.EntityId.Id;
                }

                // Save's return value becomes the argument's id, and the same object is returned.
                deviceDimensioningConfiguration.EntityId.Id = ((DeviceDimensioningConfiguration)deviceDimensioningConfiguration).Save(dao);

                return deviceDimensioningConfiguration;
            }
        }

        /// <summary>
        /// Returns null when no device matches both the serial number and the customer location
        /// number.
        /// </summary>
        public IDeviceDimensioningConfiguration GetConfigurationByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceDimensioningConfiguration>()
                    .Where(c => c.Device.SerialNumber == serialNumber && c.Device.Customer.LocationNumber == customerLocationNumber)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Every parameter is given an explicit NHibernate type: Int64 for the two ids, Decimal for
        /// speed and sizes, String for name, units, type and approval number, and Boolean for
        /// CustomConfiguration. MaxObjectSize, MinObjectSize, Readability and Tolerance must be
        /// non-null, because each one is read for three parameters.
        /// </summary>
        public long AddUpdateDeviceDimensioningConfigurationDownload(DeviceDimensioningConfigurationContract deviceDimensioningConfigurationDownload)
        {
            using (var dao = _dac.Open())
            {
                // Each three-part measurement is split into Height, Width and Length parameters,
                // with the height value read from the Heigth member.
                var parameters = new List<IParameter>
                {
                    dao.GetParameter("ServerId", deviceDimensioningConfigurationDownload.ServerId, NHibernateUtil.Int64),
                    dao.GetParameter("DeviceServerId", deviceDimensioningConfigurationDownload.DeviceServerId, NHibernateUtil.Int64),
                    dao.GetParameter("Name", deviceDimensioningConfigurationDownload.Name, NHibernateUtil.String),
                    dao.GetParameter("MaxConveyorSpeed", deviceDimensioningConfigurationDownload.MaxConveyorSpeed, NHibernateUtil.Decimal),
                    dao.GetParameter("MaxObjectSizeHeight", deviceDimensioningConfigurationDownload.MaxObjectSize.Heigth, NHibernateUtil.Decimal),
                    dao.GetParameter("MaxObjectSizeWidth", deviceDimensioningConfigurationDownload.MaxObjectSize.Width, NHibernateUtil.Decimal),
                    dao.GetParameter("MaxObjectSizeLength", deviceDimensioningConfigurationDownload.MaxObjectSize.Length, NHibernateUtil.Decimal),
                    dao.GetParameter("MinObjectSizeHeight", deviceDimensioningConfigurationDownload.MinObjectSize.Heigth, NHibernateUtil.Decimal),
                    dao.GetParameter("MinObjectSizeWidth", deviceDimensioningConfigurationDownload.MinObjectSize.Width, NHibernateUtil.Decimal),
                    dao.GetParameter("MinObjectSizeLength", deviceDimensioningConfigurationDownload.MinObjectSize.Length, NHibernateUtil.Decimal),
                    dao.GetParameter("ReadabilityHeight", deviceDimensioningConfigurationDownload.Readability.Heigth, NHibernateUtil.Decimal),
                    dao.GetParameter("ReadabilityWidth", deviceDimensioningConfigurationDownload.Readability.Width, NHibernateUtil.Decimal),
                    dao.GetParameter("ReadabilityLength", deviceDimensioningConfigurationDownload.Readability.Length, NHibernateUtil.Decimal),
                    dao.GetParameter("ToleranceHeight", deviceDimensioningConfigurationDownload.Tolerance.Heigth, NHibernateUtil.Decimal),
                    dao.GetParameter("ToleranceWidth", deviceDimensioningConfigurationDownload.Tolerance.Width, NHibernateUtil.Decimal),
                    dao.GetParameter("ToleranceLength", deviceDimensioningConfigurationDownload.Tolerance.Length, NHibernateUtil.Decimal),
                    dao.GetParameter("ConveyorSpeedUnitOfMeasure", deviceDimensioningConfigurationDownload.ConveyorSpeedUnitOfMeasure, NHibernateUtil.String),
                    dao.GetParameter("DimensionerType", deviceDimensioningConfigurationDownload.DimensionerType, NHibernateUtil.String),
                    dao.GetParameter("LengthUnitOfMeasure", deviceDimensioningConfigurationDownload.LengthUnitOfMeasure, NHibernateUtil.String),
                    dao.GetParameter("CustomConfiguration", deviceDimensioningConfigurationDownload.CustomConfiguration, NHibernateUtil.Boolean),
                    dao.GetParameter("ApprovalNumber", deviceDimensioningConfigurationDownload.ApprovalNumber, NHibernateUtil.String),
                };
                // The command's scalar result is returned as a long.
                return dao.ExecuteScalar<long>("AddUpdateDeviceDimensioningConfigurationDownload", parameters, true);
            }
        }

        /// <summary>
        /// Uses the same predicate as GetChangedDeviceDimensioningConfigurations, so both agree on
        /// which records count as changed.
        /// </summary>
        public bool GetChangedDeviceDimensioningConfigurationsExist()
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceDimensioningConfiguration>()
                    .Where(d => d.DataHasChanged == true || d.ServerId == null).Any();
            }
        }

        public IList<IDeviceDimensioningConfiguration> GetChangedDeviceDimensioningConfigurations()
        {
            using (var dao = _dac.Open())
            {
                return dao.Query<DeviceDimensioningConfiguration>()
                    .Where(c => c.DataHasChanged == true || c.ServerId == null)
                    .ToList<DeviceDimensioningConfiguration, IDeviceDimensioningConfiguration>();
            }
        }

        /// <summary>
        /// Only DataHasChanged is reset, so a record with a null ServerId still counts as changed
        /// afterwards.
        /// </summary>
        public void UpdateDeviceDimensioningConfigurationChangedFlag(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (var dao = _dac.Open())
            {
                deviceDimensioningConfiguration.DataHasChanged = false;
                dao.Save(deviceDimensioningConfiguration);
            }
        }

        /// <summary>
        /// Runs the DeviceDimensioningConfiguration load script for the file path with no
        /// parameters.
        /// </summary>
        public void BulkLoadDeviceDimensioningConfigurationsFromFile(string path)
        {
            using (var dao = _dac.Open())
            {
                dao.Execute(Utility.GetBulkLoadScript("DeviceDimensioningConfiguration", path), null, false);
            }
        }

        public void DeleteDeviceDimensioningConfiguration(IDeviceDimensioningConfiguration deviceDimensioningConfiguration)
        {
            using (var dao = _dac.Open())
            {
                dao.Delete(deviceDimensioningConfiguration);
            }
        }

    }
}
