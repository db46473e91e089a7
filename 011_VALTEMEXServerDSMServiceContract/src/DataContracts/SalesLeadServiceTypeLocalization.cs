using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a SalesLeadServiceTypeLocalization entity from the Database.
   /// </summary>
   [DataContract]
   public class SalesLeadServiceTypeLocalization
   {
      /// <summary>
      /// Gets or sets the service type code.
      /// </summary>
      [DataMember]
      public String Code
      {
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
      /// Gets or sets the sales lead service type code.
      /// </summary>
      [DataMember]
      public String LocalizedEntityCode
      {
         // Matches SalesLeadServiceType.Code.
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
         // The three-letter language code only.
         get;
         set;
      }
   }
}
