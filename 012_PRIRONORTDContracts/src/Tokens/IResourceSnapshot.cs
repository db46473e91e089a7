/*
 * Generic holder with Register and Retrieve; the assignments factory passes one that holds
 * validation tokens to its token behaviour.
 */
namespace PRIRONOR.TD.Contracts.Tokens
{
    public interface IResourceSnapshot<T>
    {
        void Register(T resource);

        T Retrieve();
    }
}
