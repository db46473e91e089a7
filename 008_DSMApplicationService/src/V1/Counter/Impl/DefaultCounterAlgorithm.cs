/*
 * Counts from 1 up to 999 and wraps back to 1, while reporting a range of 0 to 999; the appName
 * and isGlobal arguments are ignored.
 */
namespace DSMApplication.Service.V1.Counter.Impl
{
    /// <inheritdoc />
    public class DefaultCounterAlgorithm : ICounterAlgorithm
    {
        /// <summary>
        ///     Default counter name.
        /// </summary>
        public const string CounterName = "DEFAULT";

        /// <summary>
        ///     Constructors.
        /// </summary>
        /// <param name="name">Algorithm name.</param>
        public DefaultCounterAlgorithm(string name)
        {
            Name = name;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public int Increment(int value, string appName, bool isGlobal)
        {
            // Example: 998 becomes 999, while 999 or anything above it becomes 1; a negative value
            // just steps up by one.
            if (value < (MaximumValue ?? 999))
            {
                return ++value;
            }
            return 1;
        }

        /// <inheritdoc />
        public int Reset(int value, string appName, bool isGlobal)
        {
            // Returns 0 whatever value is passed.
            return MinimumValue ?? default(int);
        }

        /// <inheritdoc />
        public int? MinimumValue => 0;

        /// <inheritdoc />
        public int? MaximumValue => 999;
    }
}
