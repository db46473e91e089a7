/*
 * Defines protobuf-net contracts for setting environmental factor codes on a device. Request pairs
 * a DeviceId with a list of CodeDeletedPair entries, each naming a code and whether it is removed.
 * Response carries only a DeviceId. The outer class declares no tagged members and serves as a
 * container for the nested types.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
  [ProtoContract]
  public class EnvironmentalFactorAssignment: IExtensible
  {
    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }

    [ProtoContract]
    public class CodeDeletedPair: IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      [DefaultValue("")]
      public string Code { get; set; }= "";
      /// <summary>
      /// False is the default and is not written, so an entry that omits this field reads as not
      /// deleted.
      /// </summary>
      [ProtoMember(2)]
      public bool Deleted { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class Request: IExtensible
    {
      private IExtension __pbn__extensionData;

      [ProtoMember(1)]
      public long DeviceId { get; set; }
      /// <summary>
      /// Getter-only list filled in place during deserialization; an empty list is valid and is
      /// sent as no tag-2 entries at all.
      /// </summary>
      [ProtoMember(2)]
      public List<CodeDeletedPair> CodeDeletedPairs { get; } = new List<CodeDeletedPair>();

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }

    [ProtoContract]
    public class Response: IExtensible
    {
      private IExtension __pbn__extensionData;

      /// <summary>
      /// Uses the same tag number as Request.DeviceId, so both messages encode the device id
      /// identically.
      /// </summary>
      [ProtoMember(1)]
      public long DeviceId { get; set; }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
      }
    }
  }
}
