using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model Weighing Configurations data for bulk load.
   /// </summary>
   [DataContract]
   public class ModelWeighingConfigurationBulkLoadData
   {
      /// <summary>
      /// Gets or sets the Serialize eccentricity data.
      /// </summary>
      [DataMember]
      public String EccentricityData
      {
         // Each string here holds serialized data for one part of a configuration. Its format is
         // not enforced by the contract, so both ends must agree on it.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize linearity data.
      /// </summary>
      [DataMember]
      public String LinearityData
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize WeighingConfiguration data.
      /// </summary>
      [DataMember]
      public String ModelWeighingConfigurationData
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize repeatability data.
      /// </summary>
      [DataMember]
      public String RepeatabilityData
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize sensitivity data.
      /// </summary>
      [DataMember]
      public String SensitivityData
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sequence number.
      /// </summary>
      [DataMember]
      public Int32 SequenceNumber
      {
         // Int32 here, while ModelWeighingConfiguration uses Int64 for SequenceNumber.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize temperature data.
      /// </summary>
      [DataMember]
      public String TemperatureData
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Serialize temperature tolerance data.
      /// </summary>
      [DataMember]
      public String TemperatureToleranceData
      {
         get;
         set;
      }
   }
}
