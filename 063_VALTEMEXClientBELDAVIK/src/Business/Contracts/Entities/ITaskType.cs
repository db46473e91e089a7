/*
 * A cacheable task type that carries only a name; IServiceTask references it.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ITaskType : IEntity<ITaskType>, ICacheable
    {
        #region Type of call arrival

        string Name { get; set; }

        #endregion
    }
}
