/*
 * Protobuf message carrying a status code, a text message and a string-to-string details map, with
 * extension storage for fields the class does not declare.
 */
using System.ComponentModel;
using ProtoBuf;
namespace VALTEMEX.InFieldAutomation.SyncService.Models {
#region Messages
[ProtoContract]
  public class Status : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Numbers 1 to 3 are the wire field tags; changing them breaks reading of data that was
    /// encoded earlier.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"code")]
    public Models.Code Code { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Message { get; set; } = "";

    /// <summary>
    /// Get-only and created up front, so Details is never null and deserialization fills the
    /// existing map.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"details")]
    [global::ProtoBuf.ProtoMap]
    public global::System.Collections.Generic.Dictionary<string, string> Details { get; } = new global::System.Collections.Generic.Dictionary<string, string>();

  }
#endregion
}
