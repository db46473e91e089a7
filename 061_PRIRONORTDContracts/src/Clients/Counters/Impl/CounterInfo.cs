/*
 * Wraps a counter snapshot read from the counter service and lets callers overwrite that counter's
 * value. The read-only properties answer from the snapshot passed at construction. SetValue
 * force-sets the value through the counter service, then records a Force-Set entry through the
 * logging service, keyed by the snapshot's name and global flag.
 */
using System;
using System.Globalization;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Logging;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Impl
{
  /// <summary>
  /// Counter info object. Provides basic data related to the counter, and
  /// encapsulates all the logic, required to modify counter value.
  /// </summary>
  public class CounterInfo : ICounterInfo
  {
    /// <summary>
    /// This snapshot is never replaced, so CurrentValue keeps returning the value read at
    /// construction, even after SetValue.
    /// </summary>
    private readonly CounterInfoResult _counterInfo;
    private readonly ICounterService _counterService;
    private readonly ICounterLoggingService _counterLoggingService;

    internal CounterInfo(CounterInfoResult counterInfoResult, ICounterService counterService,
                         ICounterLoggingService counterLoggingService)
    {
      _counterInfo = counterInfoResult ?? throw new ArgumentNullException(nameof(counterInfoResult));
      _counterService = counterService ?? throw new ArgumentNullException(nameof(counterService));
      _counterLoggingService = counterLoggingService ?? throw new ArgumentNullException(nameof(counterLoggingService));
    }

    /// <inheritdoc />
    public string AppName => _counterInfo.AppName;
    /// <inheritdoc />
    public string CounterName => _counterInfo.CounterName;
    /// <inheritdoc />
    public bool IsGlobal => _counterInfo.IsGlobal;
    /// <inheritdoc />
    public int CurrentValue => _counterInfo.CurrentValue;
    /// <inheritdoc />
    public int? MinimumValue => _counterInfo.MinimumValue;
    /// <inheritdoc />
    public int? MaximumValue => _counterInfo.MaximumValue;

    /// <inheritdoc />
    public void SetValue(int value, string reason = "Setting up value.")
    {
      // The value is sent as given, with no local check against MinimumValue or MaximumValue. If
      // this call throws, no log entry is written.
      _counterService.ForceSet(new ForceSetRequest
      {
        IsGlobal = IsGlobal,
        AppName = AppName,
        CounterName = CounterName,
        CounterValue = value,
        Reason = reason
      });
      // For IsGlobal true and the default reason, EventData comes out as { "IsGlobal":
      // "True","Reason": "Setting up value." }. A value of -1500 is written as "-1500" whatever
      // the current culture.
      _counterLoggingService.Log(new CounterLogRequest
      {
        CounterName = CounterName,
        Operation = "Force-Set",
        UtcDateStamp = DateTime.UtcNow,
        Value = value.ToString(CultureInfo.InvariantCulture),
        EventData = $"{{ \"IsGlobal\": \"{IsGlobal}\"," + $@"""Reason"": ""{reason}"" }}"
      });
    }
  }
}
