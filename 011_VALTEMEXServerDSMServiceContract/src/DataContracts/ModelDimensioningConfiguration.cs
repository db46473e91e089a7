using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents an Dimensioning Configuration.
   /// </summary>
   [DataContract]
   public class ModelDimensioningConfiguration
   {
      /// <summary>
      /// Gets or sets the change date.
      /// </summary>
      [DataMember]
      public DateTime ChangeDate
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the conveyor speed unit of measure.
      /// </summary>
      [DataMember]
      public String ConveyorSpeedUnitOfMeasure
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the dimensioner type.
      /// </summary>
      [DataMember]
      public String DimensionerType
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the max conveyor speed.
      /// </summary>
      [DataMember]
      public Nullable<Double> MaxConveyorSpeed
      {
         // Null means no maximum speed is given. This differs from 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the max object dimension.
      /// </summary>
      [DataMember]
      public Dimension MaxObjectSize
      {
         // Min, Max, Readability and Tolerance are each a nested Dimension and may be null when
         // not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the min object dimension.
      /// </summary>
      [DataMember]
      public Dimension MinObjectSize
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
         // An unset value goes out as 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of this dimensioning configuration.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the readability dimension.
      /// </summary>
      [DataMember]
      public Dimension Readability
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
         // Null until the server has stored the record.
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
      /// Gets or sets the tolerance dimension.
      /// </summary>
      [DataMember]
      public Dimension Tolerance
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the unit of measure.
      /// </summary>
      [DataMember]
      public String UnitOfMeasure
      {
         // A free string. The Dimension values above are read in this unit.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the approval umber.
      /// </summary>
      [DataMember]
      public String ApprovalNumber
      {
         get;
         set;
      }
   }
}
