/*
 * Groups the small protobuf-net request messages by their filter shape: a sequence number alone, a
 * sequence number with a batch size, those two plus a plant or a default service provider, a
 * technician number, a device id, or a list of assignment ids. The outer class declares no tagged
 * members and serves as a container, so callers name the nested types, for example
 * Requests.BySeqAndBatch. Each nested type keeps unknown fields through IExtensible.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
  [ProtoContract]
  public class Requests: IExtensible
  {
    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }

    [ProtoContract]
    public class BySeq : IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      public int SequenceNumber { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    /// <summary>
    /// Tags 1 and 2 match BySeq, so a BySeq payload decodes here with BatchSize left at 0, and this
    /// payload decodes as BySeq with the batch size kept as an unknown field.
    /// </summary>
    [ProtoContract]
    public class BySeqAndBatch : IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      public int SequenceNumber { get; set; }
      [ProtoMember(2)]
      public int BatchSize { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class BySeqBatchAndPlant : IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      public int SequenceNumber { get; set; }
      [ProtoMember(2)]
      public int BatchSize { get; set; }
      /// <summary>
      /// The third tag means different things in this type and in BySeqBatchAndSp, so the two share
      /// a wire layout and are told apart only by the type the receiver decodes them as.
      /// </summary>
      [ProtoMember(3)]
      [DefaultValue("")]
      public string Plant { get; set; } = "";

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class BySeqBatchAndSp : IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      public int SequenceNumber { get; set; }
      [ProtoMember(2)]
      public int BatchSize { get; set; }
      /// <summary>
      /// An empty string is the default and is not written, so an unset provider and an empty one
      /// look the same to the receiver.
      /// </summary>
      [ProtoMember(3)]
      [DefaultValue("")]
      public string DefaultServiceProvider { get; set; } = "";

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class ByTechnician : IExtensible
    {
      private IExtension __pbn__extensionData;

      /// <summary>
      /// Sent as an empty string when unset; the contract does not require a value.
      /// </summary>
      [ProtoMember(1)]
      [DefaultValue("")]
      public string TechnicianNumber { get; set; } = "";

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class ByDevice : IExtensible
    {
      private IExtension __pbn__extensionData;

      /// <summary>
      /// Zero is the default for a long and is not written, so a DeviceId of 0 cannot be told apart
      /// from a missing one.
      /// </summary>
      [ProtoMember(1)]
      public long DeviceId { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class Assignments : IExtensible
    {
      private IExtension __pbn__extensionData;

      /// <summary>
      /// Repeated string field filled in place during deserialization; duplicates and empty strings
      /// are kept as sent.
      /// </summary>
      [ProtoMember(1)]
      public List<string> AssignmentIds { get; } = new List<string>();

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }
  }
}
