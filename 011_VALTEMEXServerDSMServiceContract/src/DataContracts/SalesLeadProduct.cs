using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a SalesLeadProduct entity from the Database.
   /// </summary>
   [DataContract]
   public class SalesLeadProduct
   {
      /// <summary>
      /// Gets or sets the product code.
      /// </summary>
      [DataMember]
      public String Code
      {
         // Code identifies the product. Localized rows refer back to it through
         // LocalizedEntityCode.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the entity is logically deleted.
      /// </summary>
      [DataMember]
      public Boolean Deleted
      {
         // Defaults to false when not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sales lead product description.
      /// </summary>
      [DataMember]
      public String Description
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the sales lead product's division.
      /// </summary>
      [DataMember]
      public String Division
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
