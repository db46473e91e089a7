namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    #endregion

    /// <summary>
    /// Because GetCertificateSpecData falls back to a new record, a returned record does not prove
    /// one is stored; persist through AddUpdateCertificateSpecData and keep working with the record
    /// it returns.
    /// </summary>
    public interface ICertificateSpecDataProcess
    {
        #region Methods

        /// <summary>
        /// Gets a certificate specification data record by its certificate number, or new if the database record doesn't exist.
        /// </summary>
        /// <param name="certificate">The certificate number on which to search.</param>
        /// <returns>The new or existing certificate specification data record.</returns>
        ICertificateSpecData GetCertificateSpecData(string certificate);

        /// <summary>
        /// Inserts or updates a certificate specification data record.
        /// </summary>
        /// <param name="specification">The record to store to the database.</param>
        /// <returns>The stored record.</returns>
        ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData specification);

        /// <summary>
        /// Deletes a certificate spec data from the local database.
        /// </summary>
        /// <param name="certSpec">The specification data to delete</param>
        void DeleteCertificateSpecData(ICertificateSpecData certSpec);

        /// <summary>
        /// Initializes a new cert spec data record.
        /// </summary>
        /// <returns>New cert spec data record.</returns>
        ICertificateSpecData InitializeCertificationSpecData();

        #endregion Methods
    }
}
