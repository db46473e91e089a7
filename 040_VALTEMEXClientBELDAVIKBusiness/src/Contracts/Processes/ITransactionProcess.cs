namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for grouping business calls into one database transaction: begin, then commit or
    /// roll back, then close.
    /// </summary>
    public interface ITransactionProcess
    {
        /// <summary>
        /// Inicia una transaccion
        /// </summary>
        void BeginTransaction();

        /// <summary>
        /// Confirma los cambios realizados en la base de datos
        /// </summary>
        void Commit();

        /// <summary>
        /// Deshace los cambios realizados en la base de datos
        /// </summary>
        void Rollback();

        /// <summary>
        /// Cierra la transacción
        /// </summary>
        void Close();
    }
}
