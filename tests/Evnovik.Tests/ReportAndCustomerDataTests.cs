/*
 * Covers two data conversions. The first builds the report's signature data set from a
 * confirmation and checks that each NotRequired column is the inverse of the matching Required
 * flag. The second fills reference data with one country and two states, then turns a customer
 * into customer details through a proposed change that sets only the state. It checks that
 * descriptions are turned into codes by looking them up in reference data.
 */
using System.Collections.Generic;
using System.Data;
using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using Xunit;
using Tests.Shared;

namespace Evnovik.Tests
{
    /// <summary>The signature data of the confirmation report and the ship-to that a proposed customer change gives.</summary>
    public class ReportAndCustomerDataTests
    {
        public ReportAndCustomerDataTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void SignatureDataSetFromConfirmation_FillsTheNotRequiredColumns()
        {
            var confirmation = new WorkConfirmation { IsCustomerSignatureRequired = true, IsTechnicianSignatureRequired = false };

            // The test reads the first row of the Signatures table. The assignment is an empty
            // fake because only the confirmation's flags matter here.
            var row = CrystalReportUtility.BuildSignatureDataSetFromConfirmation(confirmation, DataFakes.Bag<IAssignment>()).Tables["Signatures"].Rows[0];

            // Required true gives NotRequired false, and required false for the technician gives
            // true.
            Assert.False((bool)row["CustomerSignatureNotRequired"]);
            Assert.True((bool)row["TechnicianSignatureNotRequired"]);
        }

        [Fact]
        public void ProposedChange_OfTheStateAlone_KeepsTheCountryAndTakesTheNewState()
        {
            // Resets the reference data with no statuses. The country and state lists are then
            // cast to List and appended to, which works only while ReferenceData exposes them as
            // List instances.
            DataFakes.SetReferenceData(new IAssignmentStatus[0]);
            var us = DataFakes.Bag<ICountry>();
            us.Code = "US";
            us.Description = "United States";
            ((List<ICountry>)ReferenceData.Instance.Countries).Add(us);
            foreach (var state in new[] { "OH/Ohio", "IN/Indiana" })
            {
                var stateProvince = DataFakes.Bag<IStateProvince>();
                stateProvince.Code = state.Split('/')[0];
                stateProvince.Description = state.Split('/')[1];
                stateProvince.Country = us;
                ((List<IStateProvince>)ReferenceData.Instance.StateProvinces).Add(stateProvince);
            }
            // The customer holds its country and state by description, not by code.
            var customer = new Customer { Name = "Acme Foods", Country = "United States", StateProvince = "Ohio" };
            var change = DataFakes.Bag<IProposedCustomerChange>();
            // Only the state is proposed. The expected code US has to come from the customer's
            // country description, and IN from looking up Indiana among the states.
            change.StateProvince = "Indiana";

            var details = customer.ToCustomerDetails(change);

            Assert.Equal("US", details.Country);
            Assert.Equal("IN", details.StateProvince);
        }
    }
}
