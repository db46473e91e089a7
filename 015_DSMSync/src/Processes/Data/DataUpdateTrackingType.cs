namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Names under which the local data update tracking keeps the sequence numbers of the
    /// reference data downloads (the same names the controllers ask GetByType for).
    /// </summary>
    internal static class DataUpdateTrackingType
    {
        public const string AutomaticWeighingType = "AutomaticWeighingType";
        public const string AutomaticWeighingTypeLocalization = "AutomaticWeighingTypeLocalization";
        public const string DimensionerType = "DimensionerType";
        public const string DimensionerTypeLocalization = "DimensionerTypeLocalization";
    }
}
