/*
 * Finds the context for a token search, returned as a non-generic enumerable.
 */
using System.Collections;

namespace PRIRONOR.TD.Contracts.Tokens
{
    public interface IValidationTokenContextFinder
    {
        IEnumerable FindTokenContext();
    }
}
