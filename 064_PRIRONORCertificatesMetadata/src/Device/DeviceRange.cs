namespace PRIRONOR.Certificates.Metadata.Device
{
    /// <summary>
    /// One weighing range of a device: its capacity, its division d and, where given, its
    /// verification interval e.
    /// </summary>
    public struct DeviceRange
    {
        public DeviceRange(decimal capacity, decimal d, decimal? e)
        {
            Capacity = capacity;
            D = d;
            E = e;
        }

        public decimal Capacity { get; }

        public decimal D { get; }

        public decimal? E { get; }
    }
}
