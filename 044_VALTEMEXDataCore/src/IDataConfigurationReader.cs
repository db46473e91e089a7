using VALTEMEX.Core;

namespace VALTEMEX.Data.Core
{
    /// <summary>
    /// Supplies the data configuration.
    /// </summary>
    public interface IDataConfigurationReader
    {
        IDataConfiguration GetConfiguration();
    }
}
