namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Lets package code resolve and release components of the facade's container without
    /// referencing Castle Windsor.
    /// </summary>
    public interface IContainerProxy
    {
        T Resolve<T>();

        void Release(object component);
    }
}
