using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Manufacturer entity from the Database.
   /// </summary>
   [DataContract, Serializable]
   public class Manufacturer
   {
      /// <summary>
      /// Gets or sets the date value in which the entity was modified or created.
      /// </summary>
      [DataMember]
      public DateTime ChangeDate
      {
         // The data member name on the wire is the property name, so renaming this property breaks
         // clients that were built against the old contract. A DateTime that is never set goes out
         // as DateTime.MinValue, not as null.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the entity has changed his field values.
      /// </summary>
      [DataMember]
      public Boolean DataHasChanged
      {
         // This is a plain Boolean, so a message that leaves it out reads as false. A receiver
         // cannot tell "unchanged" apart from "not sent".
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a boolean value indicating whether the entity is logically deleted.
      /// </summary>
      [DataMember]
      public Boolean Deleted
      {
         // Deleted marks the row as logically removed. The record still travels in the message, so
         // readers must filter on this flag themselves.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name this manufacturer.
      /// </summary>
      [DataMember]
      public String Name
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the execution order of the Sync technician pending function.
      /// </summary>
      [DataMember]
      public Int32 PendingOrder
      {
         // Int32 that defaults to 0 when not set. Entities left at 0 cannot be told apart from
         // ones deliberately placed first in the pending order.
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
      /// Gets or sets the id of the server registry of this entity.
      /// </summary>
      [DataMember]
      public Nullable<Int64> ServerId
      {
         // Nullable, so null means no server row exists yet. 0 would be a real value, so callers
         // must test HasValue, not compare with 0.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the status of this entity.
      /// </summary>
      [DataMember]
      public Status Status
      {
         // Status is an enum-typed contract member. Adding or renaming a value requires both ends
         // to share the same definition before the value is sent.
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
         get;
         set;
      }
   }
}
