using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a propose customer change entity from the Database.
   /// </summary>
   [DataContract, Serializable]
   public class ProposedCustomerChange
   {
      /// <summary>
      /// Gets or sets the address1 value.
      /// </summary>
      [DataMember]
      public String Address1
      {
         // All address and name lines are free strings. Unused lines may be null.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the address2 value.
      /// </summary>
      [DataMember]
      public String Address2
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the address3 value.
      /// </summary>
      [DataMember]
      public String Address3
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the address4 value.
      /// </summary>
      [DataMember]
      public String Address4
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the address5 value.
      /// </summary>
      [DataMember]
      public String Address5
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the city value.
      /// </summary>
      [DataMember]
      public String City
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the contact value.
      /// </summary>
      [DataMember]
      public String Contact
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the country value.
      /// </summary>
      [DataMember]
      public String Country
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the customer server id value.
      /// </summary>
      [DataMember]
      public Int64 CustomerServerId
      {
         // Not nullable, so a change must name an existing customer. An unset value goes out as 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the email value.
      /// </summary>
      [DataMember]
      public String Email
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name value.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name2 value.
      /// </summary>
      [DataMember]
      public String Name2
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name3 value.
      /// </summary>
      [DataMember]
      public String Name3
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name4 value.
      /// </summary>
      [DataMember]
      public String Name4
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the phone value.
      /// </summary>
      [DataMember]
      public String Phone
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the postal code value.
      /// </summary>
      [DataMember]
      public String PostalCode
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets whether the change is permanent value.
      /// </summary>
      [DataMember]
      public Boolean RequestPermanentChange
      {
         // Defaults to false when not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sequence number value.
      /// </summary>
      [DataMember]
      public Int64 SequenceNumber
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the service email address value.
      /// </summary>
      [DataMember]
      public String ServiceEmailAddress
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the list of service providers value.
      /// </summary>
      [DataMember]
      public IList<ServiceTerritoryData> ServiceProviders
      {
         // An interface-typed list that may be null.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the state province value.
      /// </summary>
      [DataMember]
      public String StateProvince
      {
         get;
         set;
      }
   }
}
