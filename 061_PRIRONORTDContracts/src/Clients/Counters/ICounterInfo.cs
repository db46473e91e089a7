/*
 * A counter's name, scope, current value and optional bounds, plus SetValue, whose reason defaults
 * to a fixed text.
 */
namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    public interface ICounterInfo
    {
        string CounterName { get; }
        bool IsGlobal { get; }
        int CurrentValue { get; }
        int? MinimumValue { get; }
        int? MaximumValue { get; }

        void SetValue(int value, string reason = "Setting up value.");
    }
}
