using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for proposed customer changes, which are edited locally and uploaded.
   /// </summary>
   public interface IProposedCustomerChangeProcess
   {

      /// <summary>
      /// Cretaes a new proposed customer change
      /// </summary>
      IProposedCustomerChange InitializeProposedCustomerChange();

      /// <summary>
      /// Gets the specified proposed customer change.
      /// </summary>
      /// <param name="proposedCustomerChangeId">proposed customer change id.</param>
      IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId);

      /// <summary>
      /// Gets the proposed customer change by customer.
      /// </summary>
      /// <param name="customerId">The customer id.</param>
      IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId);

      /// <summary>
      /// Adds or updates an proposed customer change.
      /// </summary>
      /// <param name="proposedCustomerChange">The proposed customer change.</param>
      /// <returns>The processed proposed customer change</returns>
      IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange proposedCustomerChange);

      /// <summary>
      /// Updates the proposed CustomerChange changed flag.
      /// </summary>
      /// <param name="proposedCustomerChange">The proposed CustomerChange.</param>
      void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChange);

      /// <summary>
      /// Gets the changed proposed CustomerChanges.
      /// </summary>
      IList<IProposedCustomerChange> GetChangedProposedCustomerChanges();

      /// <summary>
      /// Any changed proposed CustomerChanges exist.
      /// </summary>
      bool ChangedProposedCustomerChangesExist();

      /// <summary>
      /// Gets the customer location numbers for customers.
      /// </summary>
      /// <param name="customerServerIds">The customers.</param>
      IList<Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds);
   }
}
