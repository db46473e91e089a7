/*
 * View of one counter's name, scope, current value and optional bounds, with a setter whose reason
 * falls back to a fixed text when omitted.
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
