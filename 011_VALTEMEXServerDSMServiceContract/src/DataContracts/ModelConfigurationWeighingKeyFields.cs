using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model's Configuration Weighing composite Identification.
   /// </summary>
   [DataContract]
   public class ModelConfigurationWeighingKeyFields
   {
      /// <summary>
      /// Gets or sets the configuration name.
      /// </summary>
      [DataMember]
      public String Configuration
      {
         // These three strings together identify a weighing configuration. All three are needed to
         // address one.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the manufacturer of the model.
      /// </summary>
      [DataMember]
      public String Manufacturer
      {
         // Holds the manufacturer as a name string, not a Manufacturer object.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the model.
      /// </summary>
      [DataMember]
      public String ModelName
      {
         get;
         set;
      }
   }
}
