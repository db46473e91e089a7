using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Dapper;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{

    /// <summary>
    /// Reads Technician information from a SQL database.
    /// </summary>
    public class SqlTechnicianInfoProvider : ITechnicianInfoProvider
    {
        private readonly string _connectionString;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlTechnicianInfoProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string for the database.</param>
        /// <exception cref="ArgumentNullException">connectionString</exception>
        public SqlTechnicianInfoProvider(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException(nameof(connectionString));

            _connectionString = connectionString;
        }

        /// <summary>
        /// IndirectEmail is aliased to IndirectMail so that Dapper maps it onto the DTO property by
        /// name.
        /// </summary>
        private const string GetUserQuery = @"SELECT [TechnicianID],
                [TechnicianNumber],
                [LastName],
                [FirstName],
                [ActiveDirectoryID],
                [IsDirectTechnician],
                [IsDisabled],
                [AlwaysAllowConnection],
                [DRMAvailable],
                [Exclude],
                [ChangeDate],
                [IsPending],
                [IsRejected],
                [IndirectEmail] AS [IndirectMail],
                [CreatorAdminID],
                [DefaultServiceProviderID],
                [SAPUserTypeID],
                [SAPTechnicianIdentifier],
                [SignatureFile],
                [VerifierId],
                [Plant],
                [Sloc],
                [ServiceOrganization],
                [AllowIBaseSearch],
                [AllowCreateBlanks],
                [AllowContractSync]
            FROM DBO.TECHNICIAN
            WHERE [TECHNICIANNUMBER] = @userId";

        /// <summary>
        /// Gets the row of user information by its identifier (name).
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public TechnicianDto GetById(string userId)
        {
            // A new connection is opened and disposed for every lookup.
            using (var connection = new SqlConnection(_connectionString))
            {
                // Only the first matching technician number is returned; none gives null.
                return connection.Query<TechnicianDto>(GetUserQuery, new { userId }).FirstOrDefault();
            }
        }
    }
}
