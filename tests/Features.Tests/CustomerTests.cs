/*
 * Checks CustomerViewModel validation and save enabling, its country and state handling, and the
 * name filtering of CustomerSelectionViewModel, with data service answers set through DataFakes.
 * xUnit builds a new class instance for each test, so the constructor runs the shared set-up and
 * DataFakes.Reset before every test. Each view model is disposed by its using block. The selection
 * list fills after construction, so its test polls with WaitFor instead of reading at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELDAVIK.Customers.Features;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using Xunit;
using DataCustomer = VALTEMEX.Client.BELDAVIK.Data.Entities.Customer;
using Tests.Shared;

namespace Features.Tests
{
    public class CustomerTests
    {
        public CustomerTests()
        {
            TestEnvironment.Ensure();
            DataFakes.Reset();
        }

        [Fact]
        public void Customer_save_validation_refuses_a_missing_name_and_text_with_a_pipe()
        {
            // Location and address are set, so the name is the only field that decides validity.
            using (var customer = new CustomerViewModel())
            {
                customer.CustomerLocationNumber = "C100";
                customer.Address1 = "1 Main Street";
                // An empty name makes the model invalid and puts at least one error on Name.
                customer.Name = "";
                Assert.False(customer.IsValid);
                Assert.NotEmpty(customer.GetErrors(nameof(CustomerViewModel.Name)).Cast<object>());

                // A pipe in the name also makes it invalid. The error text is the "Incorrect
                // syntax" translation the test environment writes.
                customer.Name = "Acme | Scales";
                Assert.False(customer.IsValid);
                Assert.Contains("Incorrect syntax", customer.GetErrors(nameof(CustomerViewModel.Name)).Cast<object>().Select(e => e.ToString()));

                // Removing the pipe clears the errors and the model is valid again.
                customer.Name = "Acme Scales";
                Assert.True(customer.IsValid);
            }
        }

        [Fact]
        public void Editing_a_stored_customer_enables_save_only_after_a_valid_change()
        {
            // The stored customer and the data service's answer carry the same name, address and
            // city, so the model opens unchanged.
            var stored = new VALTEMEX.Client.BELDAVIK.Business.Entities.Customer
            {
                CustomerLocationNumber = "C100", Name = "Acme Scales", Address1 = "1 Main Street", City = "Springfield"
            };
            // Answers any location number with a customer that echoes that number.
            DataFakes.On<ICustomerService>("GetCustomerByLocationNumber", args => new DataCustomer
            {
                LocationNumber = (string)args[0], Name = "Acme Scales", Address1 = "1 Main Street", City = "Springfield"
            });
            using (var customer = new CustomerViewModel(stored))
            {
                Assert.Equal("Acme Scales", customer.Name);
                Assert.Equal("Springfield", customer.City);
                Assert.True(customer.IsValid);
                // Valid but unchanged, so Save stays disabled.
                Assert.False(customer.Save.CanExecute(null));

                customer.City = "Shelbyville";
                // A valid change enables Save. Emptying the name then makes the model invalid,
                // which disables Save again.
                Assert.True(customer.Save.CanExecute(null));
                customer.Name = "";
                Assert.False(customer.Save.CanExecute(null));
            }
        }

        [Fact]
        public void An_updated_out_of_territory_ship_to_rebuilds_its_regions_when_the_country_changes()
        {
            // A ship-to flagged Updated, opened with the second constructor argument set, that
            // starts in Germany.
            var shipTo = new BELDAVIK.Customers.Dto.CustomerDetails { CustomerLocationNumber = "C200", Name = "Acme Scales", Country = "DE", Updated = true };
            using (var customer = new CustomerViewModel(shipTo, true))
            {
                Assert.Equal("Acme Scales", customer.Name);
                // Switching to US rebuilds the state list from the reference data, which holds
                // only Ohio under the US.
                customer.Country = customer.Countries.Single(c => c.Code == "US");
                Assert.Equal(new[] { "OH" }, customer.StateProvinces.Select(s => s.Code));
            }
        }

        [Fact]
        public void Country_and_state_are_kept_as_codes_as_the_customer_details_read_them()
        {
            using (var customer = new CustomerViewModel())
            {
                // The picker holds country objects, while CustomerDetailsToSave keeps only the
                // code: United States becomes US.
                customer.Country = customer.Countries.Single(c => c.Description == "United States");
                Assert.Equal("US", customer.CustomerDetailsToSave.Country);
                Assert.Equal("United States", customer.Country.Description);

                // The state is saved as its code, OH, and its description fills LocalizedState.
                customer.StateProvince = customer.StateProvinces.Single(s => s.Description == "Ohio");
                Assert.Equal("OH", customer.CustomerDetailsToSave.StateProvince);
                Assert.Equal("Ohio", customer.CustomerDetailsToSave.LocalizedState);
            }
        }

        [Fact]
        public void Customer_selection_list_filters_the_customers_by_name_prefix()
        {
            // Two of the three names start with "acme", in different cases.
            DataFakes.On<ICustomerService>("GetAllCustomers", _ => new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer>
            {
                new DataCustomer { LocationNumber = "C100", Name = "Acme Scales" },
                new DataCustomer { LocationNumber = "C200", Name = "Bolt Works" },
                new DataCustomer { LocationNumber = "C300", Name = "acme labs" }
            });

            using (var selection = new CustomerSelectionViewModel())
            {
                // All three load first. The uppercase prefix ACME then keeps Acme Scales and acme
                // labs but not Bolt Works, so the match ignores case.
                Assert.True(WaitFor(() => selection.Customers.Count == 3));
                selection.Filter.Name = "ACME";
                Assert.True(WaitFor(() => selection.Customers.Count == 2));
                Assert.Equal(new[] { "C100", "C300" }, selection.Customers.Select(c => c.CustomerLocationNumber));
            }
        }

        /// <summary>
        /// Checks up to 50 times, 100 ms apart (about 5 seconds), then returns the final check
        /// instead of failing, so callers assert on the result.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }
    }
}
