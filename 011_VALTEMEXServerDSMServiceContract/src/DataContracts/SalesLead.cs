using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Encapsulates the properties of a Sales Lead to be serialized/deserialized and transported through the web service.
   /// </summary>
   [DataContract]
   public class SalesLead
   {
      /// <summary>
      /// Gets or sets the assignment number.
      /// </summary>
      [DataMember]
      public String AssignmentNumber
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the attachments.
      /// </summary>
      [DataMember]
      public IList<SalesLeadAttachment> Attachments
      {
         // Interface-typed list that may be null when there are no attachments.
         get;
         set;
      }

      /// <summary>
      /// Goes out as DateTime.MinValue if never set.
      /// </summary>
      [DataMember]
      public DateTime CreatedDate
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the city of the customer.
      /// </summary>
      [DataMember]
      public String CustomerCity
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the customer.
      /// </summary>
      [DataMember]
      public String CustomerName
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the postal code of the customer.
      /// </summary>
      [DataMember]
      public String CustomerPostalCode
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the state of the customer.
      /// </summary>
      [DataMember]
      public String CustomerState
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean indicating if the sales lead was submitted.
      /// </summary>
      [DataMember]
      public Boolean IsSynchronized
      {
         // A plain Boolean, so an absent value reads as not synchronized.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sales lead in the xml format.
      /// </summary>
      [DataMember]
      public String SalesLeadXml
      {
         // A string holding XML that the contract does not check.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sales lead type.
      /// </summary>
      [DataMember]
      public String Type
      {
         get;
         set;
      }
   }
}
