/*
 * Adds no members, so a result carries exactly the fields of CounterLogRequest.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters.Logging
{
    [DataContract]
    public class CounterLogResult : CounterLogRequest
    {
    }
}
