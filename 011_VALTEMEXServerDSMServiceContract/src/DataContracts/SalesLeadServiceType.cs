using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a SalesLeadServiceType entity from the Database.
   /// </summary>
   [DataContract]
   public class SalesLeadServiceType
   {
      /// <summary>
      /// Gets or sets the service type code.
      /// </summary>
      [DataMember]
      public String Code
      {
         // Code identifies the service type for its localized rows.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the entity is logically deleted.
      /// </summary>
      [DataMember]
      public Boolean Deleted
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the service type description.
      /// </summary>
      [DataMember]
      public String Description
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the entity sequence number in the database.
      /// </summary>
      [DataMember]
      public Int32 SequenceNumber
      {
         get;
         set;
      }
   }
}
