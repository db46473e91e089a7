using VALTEMEX.Core;
using System;

namespace DSMUtilities.Config
{
    /// <summary>
    /// Defines the DocumentRepositoryConfguration definition for the Utilities application.
    /// </summary>
    public class UtilitiesDocumentRepositoryConfiguration : IDocumentRepositoryConfiguration
    {
        /// <summary>
        /// Gets the document repository URL.
        /// </summary>
        /// <value>
        /// The document repository URL.
        /// </value>
        public string DocumentRepositoryURL
        {
            get
            {
                string location = Utilities.ConfigurationData.DocumentRepositoryServiceUrl;
                if (!string.IsNullOrEmpty(location))
                {
                    // Trim off any whitespace to prevent inadvertent errors.
                    location = location.Trim();
                }
                // Null or empty values are returned unchanged, because Trim is only applied when
                // there is text to trim, so callers must handle a missing address.
                return location;
            }
        }
        /// <summary>
        /// User name and password are passed through as stored, with no trimming, so surrounding
        /// spaces remain part of the credentials.
        /// </summary>
        public string UserName { get { return Utilities.ConfigurationData.DocumentRepositoryUsername; } }
        public string Password { get { return Utilities.ConfigurationData.DocumentRepositoryPassword; } }
    }
}
