namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    /// <summary>
    /// Automatic weighing device type
    /// </summary>
    public enum AutomaticWeighingType
    {
        /// <summary>
        /// Catch weigher
        /// </summary>
        Catchweigher,

        /// <summary>
        /// Checkweigher
        /// </summary>
        Checkweigher,

        /// <summary>
        /// Gravimetric filler
        /// </summary>
        GravimetricFiller,

        /// <summary>
        /// Weighing in motion
        /// </summary>
        WeighingInMotion,
    }
}
