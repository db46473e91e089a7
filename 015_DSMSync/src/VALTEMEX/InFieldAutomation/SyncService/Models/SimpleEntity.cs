/*
 * Defines a protobuf-net response that returns a list of Result entries, each with a code, a
 * deleted flag and a sequence number. The list keeps the order of its tag-1 entries on the wire.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;


namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
  [ProtoContract()]
  public class SimpleEntity: IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoContract()]
    public class Result : IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      [DefaultValue("")]
      public string Code { get; set; } = "";
      /// <summary>
      /// Deleted and SequenceNumber read as false and 0 when omitted, since default values are not
      /// written.
      /// </summary>
      [ProtoMember(2)]
      public bool Deleted { get; set; }
      [ProtoMember(3)]
      public int SequenceNumber { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    /// <summary>
    /// Getter-only so deserialization adds entries to the existing list; the initializer must stay.
    /// </summary>
    [ProtoMember(1)]
    public List<Result> Results { get; } = new List<Result>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }
}
