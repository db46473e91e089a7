namespace PRIRONOR.CertificatePrintouts
{
  /// <summary>
  /// Interface of resolver factory.
  /// </summary>
  public interface IResolverFactory
  {
    /// <summary>
    /// Creates an instance of resolver.
    /// </summary>
    /// <typeparam name="T">type to create</typeparam>
    /// <returns>an instance of entity</returns>
    T Create<T>();

    /// <summary>
    /// Releases the entity.
    /// </summary>
    /// <typeparam name="T">type to release (for type mapping)</typeparam>
    /// <param name="entity">instance of the entity</param>
    void Release<T>(T entity);
  }
}
