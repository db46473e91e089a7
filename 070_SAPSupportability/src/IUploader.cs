using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace SAP.Supportability
{
    /// <summary>
    /// Interface for protocol wrapper class.
    /// </summary>
    public interface IUploader
    {
        ///<summary>
        /// Performs an asynchronous send operation.
        ///</summary>
        ///<returns>The task that performs async send operation.</returns>
        ///<param name="headers">Request headers.</param>
        ///<param name="payload">Request payload.</param>
        Task<IUploadResult> SendAsync(IReadOnlyDictionary<string, string> headers, Stream payload);
    }
}
