namespace DSMApplication.Service.DataContracts
{
    /// <summary>
    /// The XML namespaces of the data contracts DSM's own services exchange.
    /// </summary>
    public static class Namespaces
    {
        public static class Data
        {
            public const string V1 = "http://www.vendor.example/dsm/data/v1";
        }
    }
}
