namespace SAP.SecureStore
{
    /// <summary>
    /// Name and kind of a value kept in a <see cref="DataVault"/>.
    /// </summary>
    public sealed class DataName
    {
        public string Name { get; set; }

        public DataType Type { get; set; }
    }

    /// <summary>
    /// Kind of a value kept in a <see cref="DataVault"/>; stored as its number in the vault's reference list.
    /// </summary>
    public enum DataType
    {
        String = 0,
        Binary = 1
    }
}
