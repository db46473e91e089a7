/*
 * Forwards device queries to a remote device service over a WCF channel. Each call writes a debug
 * entry before and after the remote call, through a logger that stays a no-op one until a factory
 * or caller assigns it. A call that throws leaves only the first entry and passes the exception on
 * unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Clients.Devices.Impl
{
  /// <summary>
  /// Common devices client implementation.
  /// </summary>
  public class DeviceServiceClient : ClientBase<IDeviceService>, IDeviceService
  {
    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DeviceServiceClient(Binding binding, EndpointAddress remoteAddress)
      : base(binding, remoteAddress)
    {
    }

    /// <summary>
    /// <see cref="IDeviceService.GetDeviceType"/>
    /// </summary>
    public DeviceType GetDeviceType(int id)
    {
      Logger.Debug($"Calling IDeviceService.GetDeviceType with id = {id}");
      // Channel is the proxy that ClientBase opens for this endpoint. The call blocks until the
      // service replies or WCF fails it.
      var result = Channel.GetDeviceType(id);
      Logger.Debug($"IDeviceService.GetAutomaticWeighingDevice called with id = {id}. Result: {result}.");
      return result;
    }

    /// <summary>
    /// <see cref="IDeviceService.GetAutomaticWeighingDevice"/>
    /// </summary>
    public Device GetAutomaticWeighingDevice(int id)
    {
      Logger.Debug($"Calling IDeviceService.GetAutomaticWeighingDevice with id = {id}");
      // Unlike TryGetAutomaticWeighingDevice, the result is not checked here and is returned as
      // the service sent it.
      var result = Channel.GetAutomaticWeighingDevice(id);
      Logger.Debug($"IDeviceService.GetAutomaticWeighingDevice called with id = {id}. Device found.");
      return result;
    }

    /// <summary>
    /// <see cref="IDeviceService.TryGetAutomaticWeighingDevice"/>
    /// </summary>
    public Device TryGetAutomaticWeighingDevice(int id)
    {
      Logger.Debug($"Calling IDeviceService.TryGetAutomaticWeighingDevice with id = {id}");
      // Null here means the service found no device. The log line below reports only whether one
      // came back.
      var result = Channel.TryGetAutomaticWeighingDevice(id);
      Logger.Debug($"IDeviceService.TryGetAutomaticWeighingDevice called with id = {id}. Device found: {result != null}.");
      return result;
    }

    /// <summary>
    /// <see cref="IDeviceService.IsServiceWorking"/>
    /// </summary>
    public bool IsServiceWorking()
    {
      Logger.Debug($"Calling IDeviceService.IsServiceWorking");
      var result = this.Channel.IsServiceWorking();
      Logger.Debug($"IDeviceService.IsServiceWorking called. Result: {result}");
      return result;
    }
  }
}
