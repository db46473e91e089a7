/*
 * Contract with a single parameterless RemoveUnusedData operation that returns nothing.
 */
namespace BELDAVIK.EVNOVIK.Features.IBaseRemoval
{
    public interface IIBaseRemovalService
    {
        void RemoveUnusedData();
    }
}
