using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model Weighing Configuration entity from the Database.
   /// </summary>
   [DataContract, Serializable]
   public class ModelWeighingConfiguration
   {
      /// <summary>
      /// Gets or sets the Maximum Capacity of the first Range.
      /// </summary>
      [DataMember]
      public decimal Capacity1
      {
         // Range 1 is mandatory: Capacity1 and D1 are non-nullable decimals. A missing value reads
         // as 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Maximum Capacity of the second Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> Capacity2
      {
         // Ranges 2 to 4 are nullable. Null means that range does not exist, which differs from a
         // capacity of 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Maximum Capacity of the third Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> Capacity3
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Maximum Capacity of the fourth Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> Capacity4
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the date value in which the entity was modified or created.
      /// </summary>
      [DataMember]
      public DateTime ChangeDate
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the OIML Class of this configuration.
      /// </summary>
      [DataMember]
      public String Class
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Name of the Configuration.
      /// </summary>
      [DataMember]
      public String Configuration
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether this is a generic configuration or a custom one.
      /// </summary>
      [DataMember]
      public Boolean CustomConfiguration
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the readability of the first Range.
      /// </summary>
      [DataMember]
      public decimal D1
      {
         // D1 pairs with Capacity1 by index, D2 with Capacity2, and so on. Decimal keeps exact
         // values, for example 0.01 stays 0.01.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the readability of the second Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> D2
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the readability of the third Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> D3
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the readability of the fourth Range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> D4
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the error of the first range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> E1
      {
         // All E values are nullable, including E1. An error value may be absent even for the
         // first range.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the error of the second range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> E2
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the error of the third range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> E3
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the error of the fourth range.
      /// </summary>
      [DataMember]
      public Nullable<decimal> E4
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the eccentricity of this configuration.
      /// </summary>
      [DataMember]
      public Eccentricity Eccentricity
      {
         // Eccentricity, Linearity, Repeatability, Sensitivity and the temperature members are
         // nested contracts. Each may be null when not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the linearity of this configuration.
      /// </summary>
      [DataMember]
      public Linearity Linearity
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the unique identifier of the configuration's model.
      /// </summary>
      [DataMember]
      public Int64 ModelId
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the configuration name in a language that can be displayed as a string.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the execution order of the Sync Customer pending function.
      /// </summary>
      [DataMember]
      public Int32 PendingOrder
      {
         // Defaults to 0 when not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the RangeType of the Configuration.
      /// </summary>
      [DataMember]
      public String RangeType
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the repeatability of this configuration.
      /// </summary>
      [DataMember]
      public Repeatability Repeatability
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sensitivity of this configuration.
      /// </summary>
      [DataMember]
      public Sensitivity Sensitivity
      {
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
      /// Gets or sets the id of the server registry of this entity.
      /// </summary>
      [DataMember]
      public Nullable<Int64> ServerId
      {
         // Null until the server has stored the configuration.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the technician id in charge of the entity.
      /// </summary>
      [DataMember]
      public String TechnicianId
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a list of the temperature.
      /// </summary>
      [DataMember]
      public IList<Temperature> TemperatureList
      {
         // Declared as the IList interface. It may be null when no temperatures were sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the temperature tolerance of the configuration.
      /// </summary>
      [DataMember]
      public TemperatureTolerance TemperatureTolerance
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Unit of Measure of the Configuration.
      /// </summary>
      [DataMember]
      public String UnitOfMeasure
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sensors per platform.
      /// </summary>
      [DataMember]
      public Nullable<Int32> WeighingPanTechnology
      {
         // Nullable Int32. Null means not specified.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the type of instrument that this configuration have in the table InstrumentTypeConfiguration
      /// </summary>
      [DataMember]
      public String InstrumentType;

      /// <summary>
      /// Gets or sets the ranges value.
      /// </summary>
      [DataMember]
      public Int32 Ranges;


   }
}
