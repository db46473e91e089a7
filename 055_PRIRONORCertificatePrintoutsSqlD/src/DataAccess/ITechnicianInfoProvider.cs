using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Interface for a provider component to read technician information stored within an SQL database and externally.
    /// </summary>
    public interface ITechnicianInfoProvider
    {
        /// <summary>
        /// Gets the row of user information by its identifier (name).
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        TechnicianDto GetById(string userId);
    }
}
