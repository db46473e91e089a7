using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model Type Localization entity from the Database.
   /// </summary>
   [DataContract]
   public class ModelTypeLocalization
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
      /// Gets or sets the description of model type.
      /// </summary>
      [DataMember]
      public String Description
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the code of the model type.
      /// </summary>
      [DataMember]
      public String ModelType
      {
         // Holds the model type code this localized description belongs to, not a description.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the entity sequence number in the database.
      /// </summary>
      [DataMember]
      public Int64 SequenceNumber
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the language code of the language.
      /// </summary>
      [DataMember]
      public String TwoLetterLanguageCode
      {
         // Both the two-letter and three-letter language codes are carried. Lookups must use the
         // code the other side populated.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the three letter language code of the language.
      /// </summary>
      [DataMember]
      public String ThreeLetterLanguageCode
      {
         get;
         set;
      }
   }
}
