using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Model entity from the Database.
   /// </summary>
   [DataContract, Serializable]
   public class Model
   {
      /// <summary>
      /// Gets or sets a iList of configuration weighing.
      /// </summary>
      [DataMember]
      public List<ModelWeighingConfiguration> ConfigurationWeighings
      {
         // This may arrive as null when no configurations were sent. Each element carries its own
         // ModelId, which should match this model's ServerId.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the entity has changed his field values.
      /// </summary>
      [DataMember]
      public Boolean DataHasChanged
      {
         // A missing value deserializes as false, the same as an unchanged entity.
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
      /// Gets or sets the Model Family name.
      /// </summary>
      [DataMember]
      public String Family
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the Model is generic.
      /// </summary>
      [DataMember]
      public Boolean IsGeneric
      {
         // A plain Boolean, so false is also the value when the field is absent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the manufacturer of this model.
      /// </summary>
      [DataMember]
      public Manufacturer Manufacturer
      {
         // A nested Manufacturer travels in full inside each Model, so its DataMember rules apply
         // here too. It may be null.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Model Material Description.
      /// </summary>
      [DataMember]
      public String MaterialDescription
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the type of model.
      /// </summary>
      [DataMember]
      public String ModelType
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the model.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the Model Product Hierarchy.
      /// </summary>
      [DataMember]
      public String ProductHierarchy
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the model was defined in the SAP.
      /// </summary>
      [DataMember]
      public Boolean SAPDefined
      {
         // Defaults to false when the field is not sent.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the entity sequence number in the database.
      /// </summary>
      [DataMember]
      public Int32 SequenceNumber
      {
         // Int32 here, while the configuration contracts use Int64 for SequenceNumber. Values
         // crossing between them must fit in Int32.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the id of the server registry of this entity.
      /// </summary>
      [DataMember]
      public Nullable<Int64> ServerId
      {
         // Null means the model has no server record yet. Test HasValue rather than comparing with
         // 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the status of this entity.
      /// </summary>
      [DataMember]
      public Status Status
      {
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
      /// Gets or sets a boolean value indicating whether is approved.
      /// </summary>
      [DataMember]
      public Boolean Approved
      {
         // A plain Boolean, so an absent value reads as not approved.
         get;
         set;
      }
   }
}
