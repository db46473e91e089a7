/*
 * Defines the protobuf-net message contracts used to send, download and report on automatic
 * weighing configurations; the types hold data only and have no logic. The data nests from
 * AutomaticWeighingConfiguration to its Conveyors, each conveyor's Ranges, and each range's
 * NullableDouble. Send requests carry a list of configurations plus a technician id, download
 * responses return a list, and download requests carry a sequence number and batch size, some with
 * provider, territory or per-location sequence data. Status carries a code, a message and a string
 * map of details. Every type implements IExtensible, so fields unknown to this contract are kept
 * and written back rather than dropped. Wire compatibility rests only on the ProtoMember numbers.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VALTEMEX.Device.SyncService.Models
{
  /// <summary>
  /// Wraps a single double in its own message, so a member of this type can be absent (a null
  /// reference) instead of always reading as 0.
  /// </summary>
  [ProtoContract()]
  public class NullableDouble : IExtensible
  {
    /// <summary>
    /// Holds fields read from the wire that this contract does not declare; it stays null until
    /// protobuf-net meets such a field or GetExtensionObject is called with createIfMissing set to
    /// true.
    /// </summary>
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public double Value { get; set; }

    /// <summary>
    /// Explicit interface implementation, so it is reachable only through IExtensible; the field is
    /// passed by ref so the helper can store a newly created extension object in it.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class Range : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public double Capacity { get; set; }

    [ProtoMember(2)]
    public double D { get; set; }

    /// <summary>
    /// Because this member is a message and not a plain double, it reads as null when the sender
    /// omits it, whereas Capacity and D read as 0; callers must check for null before reading
    /// E.Value.
    /// </summary>
    [ProtoMember(3)]
    public NullableDouble E { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class Conveyor : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public int Number { get; set; }

    [ProtoMember(2)]
    public double Length { get; set; }

    [ProtoMember(3)]
    public int InstrumentType { get; set; }

    /// <summary>
    /// Tags do not follow declaration order here (SumScale is 5, Ranges is 4); the numbers alone
    /// fix the wire layout, so moving declarations is harmless but renumbering breaks any peer
    /// using the old tags.
    /// </summary>
    [ProtoMember(5)]
    public bool SumScale { get; set; }

    /// <summary>
    /// Getter-only: protobuf-net adds decoded elements to the existing list, so the initializer
    /// must stay or deserializing a repeated field 4 would have nowhere to put them.
    /// </summary>
    [ProtoMember(4)]
    public List<Range> Ranges { get; } = new List<Range>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class AutomaticWeighingConfiguration : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(2)]
    public long DeviceId { get; set; }

    [ProtoMember(4)]
    public int NumberOfLanes { get; set; }

    [ProtoMember(5)]
    public int WeighingConveyorsPerLanes { get; set; }

    /// <summary>
    /// ModelId and the two ...ConfigurationId members are separate tags (12, 13, 14); a
    /// configuration can carry either or both, and nothing here enforces which one is set.
    /// </summary>
    [ProtoMember(12)]
    public long ModelId { get; set; }

    [ProtoMember(13)]
    public int DeviceAutomaticWeighingConfigurationId { get; set; }

    [ProtoMember(14)]
    public int ModelAutomaticWeighingConfigurationId { get; set; }

    [ProtoMember(15)]
    public int SequenceNumber { get; set; }

    [ProtoMember(16)]
    public double MaxBeltSpeed { get; set; }

    [ProtoMember(17)]
    public double LaneWidth { get; set; }

    [ProtoMember(18)]
    public bool IsBidirectional { get; set; }

    /// <summary>
    /// Tag 1, although it is declared after members with higher tags; as with Conveyor.Ranges, the
    /// list is filled in place during deserialization.
    /// </summary>
    [ProtoMember(1)]
    public List<Conveyor> Conveyors { get; } = new List<Conveyor>();

    /// <summary>
    /// The initializer makes a missing field read back as an empty string rather than null, and
    /// DefaultValue("") tells protobuf-net that empty is the default, so an empty value is not
    /// written to the wire.
    /// </summary>
    [ProtoMember(3)]
    [DefaultValue("")]
    public string AutomaticWeighingTypeCode { get; set; } = "";

    [ProtoMember(6)]
    [DefaultValue("")]
    public string AutomaticWeighingClassCode { get; set; } = "";

    [ProtoMember(7)]
    [DefaultValue("")]
    public string MassUnitOfMeasureCode { get; set; } = "";

    [ProtoMember(8)]
    [DefaultValue("")]
    public string SpeedLengthUnitOfMeasureCode { get; set; } = "";

    [ProtoMember(9)]
    [DefaultValue("")]
    public string SpeedTimeUnitOfMeasureCode { get; set; } = "";

    [ProtoMember(10)]
    [DefaultValue("")]
    public string LengthUnitOfMeasureCode { get; set; } = "";

    [ProtoMember(11)]
    [DefaultValue("")]
    public string ConfigurationName { get; set; } = "";

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class SendAWIDeviceConfigurationsSendRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Name changes only the schema name of the member; on the wire it is still tag 1, so the
    /// singular name and the plural property refer to the same field.
    /// </summary>
    [ProtoMember(1, Name = "AutomaticWeighingConfiguration")]
    public List<AutomaticWeighingConfiguration> AutomaticWeighingConfigurations { get; } = new List<AutomaticWeighingConfiguration>();

    [ProtoMember(2)]
    [DefaultValue("")]
    public string TechnicianId { get; set; } = "";

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class SendAWIModelConfigurationsSendRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Same layout and tags as the device send request above, so the two messages are
    /// interchangeable on the wire and differ only in their .NET type.
    /// </summary>
    [ProtoMember(1, Name = "AutomaticWeighingConfiguration")]
    public List<AutomaticWeighingConfiguration> AutomaticWeighingConfigurations { get; } = new List<AutomaticWeighingConfiguration>();

    [ProtoMember(2)]
    [DefaultValue("")]
    public string TechnicianId { get; set; } = "";

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetAWIModelConfigurationsForDownloadResponse : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public List<AutomaticWeighingConfiguration> ModelAutomaticWeighingConfigurations { get; } = new List<AutomaticWeighingConfiguration>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetAWIDeviceConfigurationsForDownloadResponse : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public List<AutomaticWeighingConfiguration> DeviceAutomaticWeighingConfigurations { get; } = new List<AutomaticWeighingConfiguration>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetEvnovikAWIDeviceConfigurationsForDownloadResponse : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public List<AutomaticWeighingConfiguration> DeviceAutomaticWeighingConfigurations { get; } = new List<AutomaticWeighingConfiguration>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetAWIModelConfigurationsForDownloadRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Sequence number and batch size are passed through as set; nothing in this contract checks
    /// them for zero or negative values.
    /// </summary>
    [ProtoMember(1)]
    public int SequenceNumber { get; set; }

    [ProtoMember(2)]
    public int BatchSize { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetAWIModelConfigurationsForBulkDownloadRequest : IExtensible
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

  [ProtoContract()]
  public class GetAWIDeviceConfigurationsForDownloadRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Nests the sequence number with provider and territory inside its own message, carrying the
    /// same three values the bulk request sends as flat tags 1 to 3; it reads as null when absent.
    /// </summary>
    [ProtoMember(1)]
    public ServiceProviderSequenceData SequenceNumberData { get; set; }

    [ProtoMember(2)]
    public int BatchSize { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetEvnovikAWIDeviceConfigurationsForDownloadRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// One entry per customer location, each with its own sequence number, so a single request can
    /// cover several locations; the list is filled in place when deserializing.
    /// </summary>
    [ProtoMember(1)]
    public List<EvnovikSequenceData> EvnovikSequenceDatas { get; } = new List<EvnovikSequenceData>();

    [ProtoMember(2)]
    public int BatchSize { get; set; }

    [ProtoMember(3)]
    [DefaultValue("")]
    public string TechnicianNumber { get; set; } = "";

    [ProtoMember(4)]
    public bool ShouldFilterDivisions { get; set; }

    /// <summary>
    /// Both flags default to false and are not written when false, so an omitted flag and an
    /// explicit false read the same.
    /// </summary>
    [ProtoMember(5)]
    public bool AddMissingEntities { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class GetAWIDeviceConfigurationsForBulkDownloadRequest : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Carries the same values as ServiceProviderSequenceData, but as top-level tags 1 to 3 with
    /// BatchSize at 4, so the two download requests are not wire-compatible with each other.
    /// </summary>
    [ProtoMember(1)]
    public int SequenceNumber { get; set; }

    [ProtoMember(2)]
    [DefaultValue("")]
    public string ProviderNumber { get; set; } = "";

    [ProtoMember(3)]
    [DefaultValue("")]
    public string Territory { get; set; } = "";

    [ProtoMember(4)]
    public int BatchSize { get; set; }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class ServiceProviderSequenceData : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public int SequenceNumber { get; set; }

    [ProtoMember(2)]
    [DefaultValue("")]
    public string ProviderNumber { get; set; } = "";

    [ProtoMember(3)]
    [DefaultValue("")]
    public string Territory { get; set; } = "";

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class EvnovikSequenceData : IExtensible
  {
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    public int SequenceNumber { get; set; }

    [ProtoMember(2)]
    [DefaultValue("")]
    public string CustomerLocationNumber { get; set; } = "";

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }

  [ProtoContract()]
  public class Status : IExtensible
  {
    private IExtension __pbn__extensionData;

    /// <summary>
    /// The lowercase Name values affect only the schema names; the tags 1 to 3 are what appear on
    /// the wire.
    /// </summary>
    [ProtoMember(1, Name = @"code")]
    public Code Code { get; set; }

    [ProtoMember(2, Name = @"message")]
    [DefaultValue("")]
    public string Message { get; set; } = "";

    /// <summary>
    /// ProtoMap encodes the dictionary as a repeated key/value entry field; decoded entries are
    /// added to the existing dictionary, which is why it has no setter.
    /// </summary>
    [ProtoMember(3, Name = @"details")]
    [ProtoMap]
    public Dictionary<string, string> Details { get; } = new Dictionary<string, string>();

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
  }
}
