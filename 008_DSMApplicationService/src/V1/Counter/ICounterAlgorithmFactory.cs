namespace DSMApplication.Service.V1.Counter
{
    /// <summary>
    /// Counter algorithm factory interface 
    /// </summary>
    public interface ICounterAlgorithmFactory
    {
        /// <summary>
        /// Creates algorithm by its name
        /// </summary>
        /// <param name="name">Algprithm name</param>
        /// <returns>Algorithm object</returns>
        ICounterAlgorithm CreateAlgorithm(string name);

        /// <summary>
        /// Releases algorithm instance and frees system resorces
        /// </summary>
        /// <param name="algorithm">Algorithm object</param>
        void ReleaseAlgorithm(ICounterAlgorithm algorithm);
    }
}
