using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents an Barcode Instrument Configuration.
   /// </summary>
   [DataContract]
   public class ModelBarcodeConfiguration
   {
      /// <summary>
      /// Gets or sets the type of the barcode instrument.
      /// </summary>
      /// <value>The type of the barcode instrument.</value>
      [DataMember]
      public String BarcodeInstrumentType
      {
         // A free string, not an enum, so no value is validated by the contract.
         get;
         set;
      }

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
      /// Gets or sets the unique identifier of the read barcode's model.
      /// </summary>
      [DataMember]
      public Int64 ModelId
      {
         // Not nullable. An unset model reference goes out as 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the read barcode.
      /// </summary>
      [DataMember]
      public String Name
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
   }
}
