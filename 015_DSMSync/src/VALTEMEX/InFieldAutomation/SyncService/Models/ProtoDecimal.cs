using ProtoBuf;


namespace VALTEMEX.InFieldAutomation.SyncService.Models
{
  /// <summary>
  /// Contract to decimal number
  /// </summary>
  [ProtoContract]
  public class ProtoDecimal: IExtensible
  {
    /// <summary>
    /// ZigZag on all four parts keeps negative values short: -1 encodes as 1 and 1 as 2, one byte
    /// each. A plain negative int32 varint takes ten bytes.
    /// </summary>
    private IExtension __pbn__extensionData;

    /// <summary>
    /// First part of the decimal
    /// </summary>
    [ProtoMember(1, Name = "v1", DataFormat = DataFormat.ZigZag)]
    public int V1 { get; set; }
    /// <summary>
    /// Second part of the decimal number
    /// </summary>
    [ProtoMember(2, Name = "v2", DataFormat = DataFormat.ZigZag)]
    public int V2 { get; set; }
    /// <summary>
    /// Third part of the decimal number
    /// </summary>
    [ProtoMember(3, Name = "v3", DataFormat = DataFormat.ZigZag)]
    public int V3 { get; set; }
    /// <summary>
    /// Fourth part of the decimal number
    /// </summary>
    [ProtoMember(4, Name = "v4", DataFormat = DataFormat.ZigZag)]
    public int V4 { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }
}
