/*
 * Turns a bound customer into list text of the form location number plus name in parentheses,
 * preferring a proposed customer name fetched from the proposed-change process. Anything that is
 * not an ICustomer yields an empty string.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using static DSMUtilities.Proxy;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BELDAVIK.Devices.Legacy.Converters
{
    public class CustomerDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var customer = value as ICustomer;

            if (customer == null)
            {
                return "";
            }

            // A synchronous proxy call runs on every conversion, so each time the binding
            // re-evaluates it makes one process call.
            var proposedChange = Current.Factory.CreateProxy<IProposedCustomerChangeProcess>()
                .Call(x => x.GetProposedCustomerChangeByCustomer(customer.EntityId));

            // A proposed name that is null or only whitespace falls back to the customer's own
            // name; e.g. location 1234 with proposed name North gives "1234 (North)".
            if (proposedChange != null && !string.IsNullOrWhiteSpace(proposedChange.Name))
            {
                return customer.CustomerLocationNumber + " (" + proposedChange.Name +")";
            }

            return customer.CustomerLocationNumber + " (" + customer.Name + ")";
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
