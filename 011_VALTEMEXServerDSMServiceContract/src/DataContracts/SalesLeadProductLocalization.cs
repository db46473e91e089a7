using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a SalesLeadProductLocalization entity from the Database.
   /// </summary>
   [DataContract]
   public class SalesLeadProductLocalization
   {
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
      /// Gets or sets the sales lead product code.
      /// </summary>
      [DataMember]
      public String LocalizedEntityCode
      {
         // Matches SalesLeadProduct.Code.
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

      /// <summary>
      /// Gets or sets the language code of the language.
      /// </summary>
      [DataMember]
      public String ThreeLetterLanguageCode
      {
         // Only the three-letter code is carried here, unlike ModelTypeLocalization.
         get;
         set;
      }
   }
}
