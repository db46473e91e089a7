/*
 * Covers DeviceService.FilterDevices against the device data service, DeviceFilter reset and
 * equality, and the equality comparer for conveyor view models. Before each test, DataFakes is
 * reset and GetAllDevicesByFilter answers three devices built by the Device helper.
 * DataFakes.CallsTo then shows the arguments the service passed. FilterDevices is waited on before
 * service.All, keyed by device id, is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Configurations;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using Xunit;
using DataDevice = VALTEMEX.Client.BELDAVIK.Data.Entities.Device;
using IDataDevice = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDevice;
using IDataDeviceService = VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IDeviceService;
using Tests.Shared;

namespace Features.Tests
{
    public class DeviceTests
    {
        public DeviceTests()
        {
            TestEnvironment.Ensure();
            DataFakes.Reset();
            // Devices 1 and 2 share the 1 March maintenance date and device 3 is a month later.
            // Only IO-100 and IO-101 start with IO-10.
            DataFakes.On<IDataDeviceService>("GetAllDevicesByFilter", _ => new List<IDataDevice>
            {
                Device(1, "SN-1", "IO-100", new DateTime(2026, 3, 1)),
                Device(2, "SN-2", "IO-200", new DateTime(2026, 3, 1)),
                Device(3, "SN-3", "IO-101", new DateTime(2026, 4, 1))
            });
        }

        [Fact]
        public void The_device_list_filter_goes_to_the_device_process_and_fills_the_cache()
        {
            using (var service = new DeviceService())
            {
                var filter = new DeviceFilter { SerialNumber = "SN", CustomerLocationNumber = "C100" };
                service.FilterDevices(filter).Wait();

                // Single also asserts that one filter made exactly one data call.
                var call = DataFakes.CallsTo<IDataDeviceService>("GetAllDevicesByFilter").Single();
                // Argument 0 carries the serial number and argument 1 the customer location
                // number.
                Assert.Equal("SN", call[0]);
                Assert.Equal("C100", call[1]);
                // One request asks for at most 1000 devices; the list pages them.
                Assert.Equal(1000, call[14]);
                // All three answered devices reach the cache under their ids.
                Assert.Equal(new long[] { 1, 2, 3 }, service.All.Keys.OrderBy(k => k));
            }
        }

        [Fact]
        public void Criteria_the_process_takes_no_parameter_for_still_narrow_the_list()
        {
            using (var service = new DeviceService())
            {
                // Only device 1 both starts with IO-10 (written here in lower case) and has the 1
                // March date. Device 3 shares the prefix but not the date, and device 2 matches
                // neither.
                service.FilterDevices(new DeviceFilter { SapiObjectId = "io-10", LastMaintenanceDate = new DateTime(2026, 3, 1, 15, 0, 0) }).Wait();
                Assert.Equal(new long[] { 1 }, service.All.Keys);
            }
        }

        [Fact]
        public void Reset_clears_the_model_type_too()
        {
            var filter = new DeviceFilter { ModelType = new ModelTypeModel { Name = "Weighing" }, Room = "2" };
            // Reset clears the model type as well as the room.
            filter.Reset();
            // Reset sets every string to "" (ModelTypeLocalizedName too); IsActive and the device
            // data service take null and "" alike as "no model type".
            Assert.True(string.IsNullOrEmpty(filter.ModelTypeName));
            Assert.False(filter.IsActive);
        }

        [Fact]
        public void Filters_are_equal_only_when_each_criterion_is()
        {
            // "AB" in one field and "A" plus "B" in two fields count as different filters.
            var filter = new DeviceFilter { SerialNumber = "AB" };
            var shifted = new DeviceFilter { SerialNumber = "A", AssetNumber = "B" };
            Assert.False(filter.Equals(shifted));
            Assert.True(filter != shifted);

            // Serial numbers that differ only by case are equal, and the equal filters also give
            // equal hash codes.
            var otherCase = new DeviceFilter { SerialNumber = "ab" };
            Assert.True(filter == otherCase);
            Assert.Equal(filter.GetHashCode(), otherCase.GetHashCode());
        }

        [Fact]
        public void Conveyors_equal_within_the_tolerance_count_once()
        {
            // The sum scale rule counts the distinct conveyors with this comparer.
            var conveyors = new[] { 1m, 1.0000001m }.Select(d =>
            {
                // Built without running a constructor, with only the private d1 field set through
                // reflection, so the comparer sees that value alone.
                var conveyor = (ConveyorViewModel)FormatterServices.GetUninitializedObject(typeof(ConveyorViewModel));
                typeof(ConveyorViewModel).GetField("d1", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(conveyor, (decimal?)d);
                return conveyor;
            });
            // 1 and 1.0000001 fall within the comparer's tolerance, so Distinct keeps one
            // conveyor.
            Assert.Single(conveyors.Distinct(new ConveyorViewModelEqualityComparer()));
        }

        /// <summary>
        /// Builds a data device with the given values and an id written into its EntityId.
        /// </summary>
        private static DataDevice Device(long id, string serialNumber, string sapiObjectId, DateTime lastMaintenance)
        {
            // NHibernate hands the devices over with an empty environmental factor bag, never null.
            var device = new DataDevice { SerialNumber = serialNumber, SapiObjectId = sapiObjectId, LastMaintenanceDate = lastMaintenance,
                DeviceEnvironmentalFactors = new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDeviceEnvironmentalFactor>() };
            // The id is set on EntityId after construction rather than in the initializer.
            device.EntityId.Id = id;
            return device;
        }
    }
}
