/*
 * Supplies approved manufacturers as auto-complete suggestions. The list is fetched once, in the
 * constructor, through a service proxy, and BaseProvider matches the typed text against each
 * DisplayedName.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.ObjectModel;

namespace BELDAVIK.Devices.Features.Edit.Providers
{
    public class ManufacturerProvider : BaseProvider<IManufacturer>
    {
        public ManufacturerProvider()
        {
            // The call's result is used right away, so constructing the provider waits for the
            // service call.
            var list = DSMUtilities.Proxy.Current.Factory.CreateProxy<IManufacturerProcess>()
                .Call(x => x.GetApprovedManufacturers());

            this.Data = new ObservableCollection<IManufacturer>(list);
        }

        #region Overrides of BaseProvider<T>

        /// <summary>
        /// The base suggestion lookup applies its prefix match to the value this returns.
        /// </summary>
        protected override Func<IManufacturer, string> FilterFunc { get; set; }
            = manuf => manuf.DisplayedName;

        #endregion
    }
}
