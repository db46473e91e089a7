/*
 * Exposes the vault class's shared static logger to code within the assembly.
 */
namespace SAP.SecureStore
{
    using SAP.Supportability.Logging;
    using SAP.Utilities;

    public sealed partial class DataVault
    {
        internal static CommonLogger Logger
        {
            get { return logger; }
        }
    }
}
