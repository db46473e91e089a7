namespace DSMApplication.Service.V1.Counter
{
    /// <summary>
    /// Counter algorithm interface
    /// </summary>
    public interface ICounterAlgorithm
    {
        /// <summary>
        /// Increments a value by specific computed length
        /// </summary>
        /// <param name="value">Value to increment</param>
        /// <param name="appName">Requested by app name</param>
        /// <param name="isGlobal">Is it a global request or local?</param>
        /// <returns>Incremented value</returns>
        int Increment(int value, string appName, bool isGlobal);

        /// <summary>
        /// Resets a counter by specific length
        /// </summary>
        /// <param name="value">Value to decrement</param>
        /// <param name="appName">Requested by app name</param>
        /// <param name="isGlobal">Is it a global request or local?</param>
        /// <returns>Zero if length is less then specific, otherwise decremented</returns>
        int Reset(int value, string appName, bool isGlobal);

        /// <summary>
        /// Gets minimum value if the algorithm has limitation for allowed values
        /// </summary>
        int? MinimumValue { get; }

        /// <summary>
        /// Gets maximum value if the algorithm has limitation for allowed values
        /// </summary>
        int? MaximumValue { get; }
    }
}
