/*
 * Checks the AutoMapper maps set up by TestEnvironment.Ensure, through the extension methods the
 * application calls rather than through Mapper directly. The constructor runs the set-up before
 * each test, so every test sees the configured static Mapper. One test maps customer details to
 * the assignment XML's customer type, one copies a serviced device, and one looks up type maps
 * that come from two separate configuration steps.
 */
using BELDAVIK.Customers.Dto;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using Xunit;

namespace Evnovik.Tests
{
    /// <summary>AutoMapperEvnovikConfig.Configure and AutoMapperSyncConfig.Configure, as 014's App runs them (TestEnvironment), then the maps as the code uses them.</summary>
    public class AutoMapperProfileTests
    {
        /// <summary>
        /// The maps live in AutoMapper's static Mapper, so the set-up has to have run before any
        /// test maps anything.
        /// </summary>
        public AutoMapperProfileTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void CustomerDetails_MapToTheCsaCustomer()
        {
            var details = new CustomerDetails
            {
                CustomerLocationNumber = "0004711",
                Name = "Acme Foods",
                Address1 = "1 Main St",
                City = "Columbus",
                StateProvince = "OH",
                ServiceEmailAddress = "service@acme.example",
                Updated = true
            };

            // Maps into the customer type of the serialized assignment, whose members are strings,
            // so the boolean Updated comes out as "Y".
            var csaCustomer = details.ToCsaCustomer();

            Assert.Equal("0004711", csaCustomer.customerId);
            Assert.Equal("Acme Foods", csaCustomer.name);
            Assert.Equal("1 Main St", csaCustomer.address);
            Assert.Equal("OH", csaCustomer.state);
            Assert.Equal("service@acme.example", csaCustomer.email);
            Assert.Equal("Y", csaCustomer.updated);
            // Null members become empty strings.
            Assert.Equal(string.Empty, csaCustomer.phone);
        }

        [Fact]
        public void ServicedDevice_CopiesItsDetailsIntoANewObject()
        {
            var device = new ServicedDevice();
            device.Details.SerialNumber = "B123456789";
            device.Details.SAPIObjectId = "10001";

            // The copy must get its own Details instance, so later edits to the copy don't reach
            // the original device. The values are compared to show they were carried over.
            var copy = device.ToNewServicedDevice();

            Assert.NotSame(device.Details, copy.Details);
            Assert.Equal("B123456789", copy.Details.SerialNumber);
            Assert.Equal("10001", copy.Details.SAPIObjectId);
        }

        [Fact]
        public void SyncProfiles_StandBesideTheEvnovikProfiles()
        {
            // The second configuration of App's start-up keeps the first one's maps.
            Assert.NotNull(AutoMapper.Mapper.Configuration.FindTypeMapFor<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDeviceAutomaticWeighingConfiguration, VALTEMEX.Device.SyncService.Models.AutomaticWeighingConfiguration>());
            // Both lookups must find a map: the sync map from the device contracts, and the
            // CustomerDetails map to the assignment customer type.
            Assert.NotNull(AutoMapper.Mapper.Configuration.FindTypeMapFor<CustomerDetails, VALTEMEX.Core.ServiceAssignmentSerialization.CSAAssignment_headerCustomer>());
        }
    }
}
