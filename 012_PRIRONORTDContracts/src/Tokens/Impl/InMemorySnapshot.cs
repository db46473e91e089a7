namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Keeps the last registered resource in memory; Retrieve gives default until one is registered.
    /// </summary>
    public class InMemorySnapshot<T> : IResourceSnapshot<T>
    {
        private readonly object _sync = new object();
        private T _resource;

        public void Register(T resource)
        {
            lock (_sync)
                _resource = resource;
        }

        public T Retrieve()
        {
            lock (_sync)
                return _resource;
        }
    }
}
