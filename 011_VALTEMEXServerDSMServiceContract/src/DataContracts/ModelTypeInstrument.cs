using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model Type Instrument entity from the Database.
   /// </summary>
   [DataContract]
   public class ModelTypeInstrument
   {
      /// <summary>
      /// Gets or sets if allow class.
      /// </summary>
      [DataMember]
      public Boolean AllowClass
      {
         // A plain Boolean, so the value reads false when absent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets if allow configuration.
      /// </summary>
      [DataMember]
      public Boolean AllowConfiguration
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets if allow unit of measure.
      /// </summary>
      [DataMember]
      public Boolean AllowUnitOfMeasure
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
      /// Gets or sets the code of the instrument.
      /// </summary>
      [DataMember]
      public String InstrumentTypeCode
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the instrument type max range.
      /// </summary>
      [DataMember]
      public Nullable<Int32> MaxRange
      {
         // Nullable: null means no maximum range is defined, which differs from 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the model type.
      /// </summary>
      [DataMember]
      public String ModelTypeName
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
         // Int32, while ModelTypeLocalization uses Int64 for SequenceNumber.
         get;
         set;
      }
   }
}
