/*
 * Checks that devices read and saved through the device business process keep their values while
 * being translated between data entities and business entities. DeviceStore answers the data
 * device service: GetDevice hands back a prepared data device, and AddUpdateDevice captures the
 * entity it is given. NoSession absorbs session calls. Each test calls
 * ClientContainer.RegisterAll, then registers both as target-less interface proxies. It builds the
 * stored device from container-resolved entities, calls the process through the proxy factory, and
 * compares the result and what reached the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Xunit;
using Data = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace ClientData.Tests
{
    /// <summary>
    /// Stands in for the SQL Server data service: GetDevice hands out the stored device and
    /// AddUpdateDevice keeps what it is given and returns it. Any other call does nothing.
    /// </summary>
    internal class DeviceStore : IInterceptor
    {
        /// <summary>
        /// Set by the test before the process runs; GetDevice returns it whatever identifier is
        /// asked for.
        /// </summary>
        public Data.IDevice Stored;
        /// <summary>
        /// The data device that the process produced from the business device, kept so a test can
        /// inspect it.
        /// </summary>
        public Data.IDevice Received;

        public void Intercept(IInvocation invocation)
        {
            // Calls are told apart by method name alone, so every overload of a name takes the
            // same branch.
            if (invocation.Method.Name == nameof(IDeviceService.GetDevice))
            {
                invocation.ReturnValue = Stored;
            }
            else if (invocation.Method.Name == nameof(IDeviceService.AddUpdateDevice))
            {
                Received = (Data.IDevice)invocation.Arguments[0];
                // Echoing the input back means the business result of AddUpdateDevice is
                // translated from the very entity that was sent down.
                invocation.ReturnValue = Received;
            }
        }
    }

    /// <summary>Opening and closing a session needs the database; here it does nothing.</summary>
    internal class NoSession : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
        }
    }

    [Collection("container")]
    public class DeviceTranslationTests
    {
        /// <summary>
        /// Resolves from Container.Current, so RegisterAll must have run first. Both the id and the
        /// code are set so that translation can be checked on each.
        /// </summary>
        private static Data.IEnvironmentalFactor Factor(long id, string code)
        {
            var factor = Container.Current.Resolve<Data.IEnvironmentalFactor>();
            factor.EntityId.Id = id;
            factor.Code = code;
            return factor;
        }

        [Fact]
        public void A_stored_unchanged_device_with_environmental_factors_loads_as_unchanged()
        {
            ClientContainer.RegisterAll();
            var store = new DeviceStore();
            Container.Current.RegisterInstance<IDeviceService>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDeviceService>(store));
            Container.Current.RegisterInstance<IExtendedSessionProcess>(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IExtendedSessionProcess>(new NoSession()));

            var stored = Container.Current.Resolve<Data.IDevice>();
            stored.EntityId.Id = 42;
            stored.SerialNumber = "SN-1001";
            // Starts unchanged so the test can show that loading and translating alone does not
            // mark the business device as changed.
            stored.DataHasChanged = false;
            var link = Container.Current.Resolve<Data.IDeviceEnvironmentalFactor>();
            link.Device = stored;
            link.EnvironmentalFactor = Factor(3, "DUST");
            // Each link points back to its device, mirroring the two-way association the data
            // model holds.
            stored.DeviceEnvironmentalFactors = new List<Data.IDeviceEnvironmentalFactor> { link };
            store.Stored = stored;

            var device = Container.Current.Resolve<IProxyFactory>().CreateProxy<IDeviceProcess>().Call(x => x.GetDevice(new Identifier<IDevice>(42)));

            // The data device holds link entities, while the business device lists the factors
            // themselves, so one DUST link must become one DUST factor.
            Assert.Equal(new[] { "DUST" }, device.EnvironmentalFactors.Select(f => f.Code));
            Assert.False(device.DataHasChanged);
        }

        [Fact]
        public void A_device_with_environmental_factors_keeps_its_values_from_business_to_data_and_back()
        {
            ClientContainer.RegisterAll();
            var generator = new ProxyGenerator();
            var store = new DeviceStore();
            Container.Current.RegisterInstance<IDeviceService>(generator.CreateInterfaceProxyWithoutTarget<IDeviceService>(store));
            Container.Current.RegisterInstance<IExtendedSessionProcess>(generator.CreateInterfaceProxyWithoutTarget<IExtendedSessionProcess>(new NoSession()));

            var stored = Container.Current.Resolve<Data.IDevice>();
            stored.EntityId.Id = 42;
            // Every scalar field gets its own value, so a field that is dropped or swapped during
            // translation fails the comparison below.
            stored.ServerId = 9001;
            stored.SerialNumber = "SN-1001";
            stored.AssetNumber = "A-7";
            stored.Building = "B2";
            stored.StickerId = "ST-5";
            stored.LegalForTrade = true;
            stored.InstallDate = new DateTime(2020, 5, 1);
            stored.DeviceEnvironmentalFactors = new List<Data.IDeviceEnvironmentalFactor>();
            foreach (var factor in new[] { Factor(3, "DUST"), Factor(4, "HUMID") })
            {
                var link = Container.Current.Resolve<Data.IDeviceEnvironmentalFactor>();
                link.Device = stored;
                link.EnvironmentalFactor = factor;
                stored.DeviceEnvironmentalFactors.Add(link);
            }
            store.Stored = stored;

            var devices = Container.Current.Resolve<IProxyFactory>().CreateProxy<IDeviceProcess>();
            var device = devices.Call(x => x.GetDevice(new Identifier<IDevice>(42)));
            // The loaded device is saved straight back, so the values travel data to business,
            // then to data (captured in store.Received), then back to business (saved).
            var saved = devices.Call(x => x.AddUpdateDevice(device, true));

            var sent = store.Received;
            // Proves the process built a new data entity rather than passing the stored one
            // through.
            Assert.NotSame(stored, sent);
            // Ids are expected as longs because the comparison is on boxed objects, and a boxed
            // int never equals a boxed long.
            Assert.Equal(new object[] { 42L, 9001L, "SN-1001", "A-7", "B2", "ST-5", true, new DateTime(2020, 5, 1) },
                new object[] { sent.EntityId.Id, sent.ServerId, sent.SerialNumber, sent.AssetNumber, sent.Building, sent.StickerId, sent.LegalForTrade, sent.InstallDate });
            Assert.Equal(new[] { "DUST", "HUMID" }, sent.DeviceEnvironmentalFactors.Select(f => f.EnvironmentalFactor.Code));
            // Each new link must point to the new data device, so the back-reference is rebuilt
            // during translation.
            Assert.All(sent.DeviceEnvironmentalFactors, f => Assert.Same(sent, f.Device));

            Assert.Equal(new object[] { 42L, 9001L, "SN-1001", "A-7", "B2", "ST-5", true, new DateTime(2020, 5, 1) },
                new object[] { saved.EntityId.Id, saved.ServerId, saved.SerialNumber, saved.AssetNumber, saved.Building, saved.StickerId, saved.LegalForTrade, saved.InstallDate });
            // Order is kept: ids 3 and 4, and codes DUST and HUMID, come back in the order the
            // links were added.
            Assert.Equal(new[] { 3L, 4L }, saved.EnvironmentalFactors.Select(f => f.EntityId.Id));
            Assert.Equal(new[] { "DUST", "HUMID" }, saved.EnvironmentalFactors.Select(f => f.Code));
        }
    }
}
