using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents an Static Instrument Configuration.
   /// </summary>
   [DataContract]
   public class ModelAutomaticWeighingConfiguration
   {
      /// <summary>
      /// Gets or sets the change date.
      /// </summary>
      [DataMember]
      public DateTime ChangeDate
      {
         // This class has DataContract but no Serializable, unlike Model. Only
         // DataContractSerializer-style serialization applies to it.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the type of the automatic weighing.
      /// </summary>
      /// <value>The type of the automatic weighing.</value>
      [DataMember]
      public AutomaticWeighingType AutomaticWeighingType
      {
         // AutomaticWeighingType is an enum-typed member. Both ends must know every value that is
         // sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the number of line function on the device
      /// </summary>
      /// <value>The number of lane function.</value>
      [DataMember]
      public Int32 NumberOfLanes
      {
         // Int32 with a default of 0 when not sent. 0 lanes is indistinguishable from "unknown".
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the number of conveyors per lane.
      /// </summary>
      /// <value>Number of conveyors per lane.</value>
      [DataMember]
      public Int32 WeighingConveyorsPerLanes
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the maximum belt speed in m/s.
      /// </summary>
      /// <value>The maximum belt speed.</value>
      [DataMember]
      public Int32 MaxBeltSpeed
      {
         // An integer, so fractional speeds cannot be carried. Whatever unit applies comes from
         // SpeedLengthUoM and SpeedTimeUoM.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the associated class.
      /// </summary>
      /// <value>The name of the class.</value>
      [DataMember]
      public String ClassName
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the mass uom.
      /// </summary>
      [DataMember]
      public String MassUoM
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
         // Not nullable, unlike ServerId. An unset value goes out as 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the configuration.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the speed length uom.
      /// </summary>
      [DataMember]
      public String SpeedLengthUoM
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the speed time uom.
      /// </summary>
      [DataMember]
      public String SpeedTimeUoM
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the length uom.
      /// </summary>
      [DataMember]
      public String LengthUoM
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the sequence number.
      /// </summary>
      [DataMember]
      public Int64 SequenceNumber
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the server id.
      /// </summary>
      [DataMember]
      public Nullable<Int64> ServerId
      {
         // Null means the configuration has not been stored on the server yet.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the technician id.
      /// </summary>
      [DataMember]
      public String TechnicianId
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets configurations lanexes.
      /// </summary>
      [DataMember]
      public String ChildConfigurationsXml
      {
         // This is a string holding XML, so its content is not checked by the data contract. The
         // sender and receiver must agree on the XML shape separately.
         get;
         set;
      }
   }
}
