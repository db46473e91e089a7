/*
 * Finds a single validation token and returns it as IValidationToken.
 */
namespace PRIRONOR.TD.Contracts.Tokens
{
    public interface IValidationTokenSearcher
    {
        IValidationToken FindToken();
    }
}
