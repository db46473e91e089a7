namespace VALTEMEX.Core
{
    /// <summary>
    /// Where the data lives and where its ORM mappings are.
    /// </summary>
    public interface IDataConfiguration
    {
        string ConnectionString { get; set; }
        string OrmMappingAssembly { get; set; }
        string OrmConventionMappingAssembly { get; set; }
        string OrmMappingNamespace { get; set; }
    }
}
