/*
 * Declares persistence through a caller-supplied data-access session, with Save returning a long.
 */
namespace VALTEMEX.Client.BELDAVIK.Data
{
    using VALTEMEX.Data.Core.Interfaces;

    internal interface ISavable
    {
        long Save(IDataAccess session);
    }
}
