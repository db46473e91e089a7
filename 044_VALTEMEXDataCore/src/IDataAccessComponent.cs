using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Data.Core
{
    /// <summary>
    /// Opens a data access over the thread's shared session; the caller disposes it.
    /// </summary>
    public interface IDataAccessComponent
    {
        IDataAccess Open();
    }
}
