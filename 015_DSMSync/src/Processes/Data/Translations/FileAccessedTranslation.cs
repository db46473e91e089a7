/*
 * Converts a client file access record into the server data contract and returns null for null
 * input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    internal static class FileAccessedTranslation
    {
        public static FD_FilesAccessed ToServiceEntity(this IFD_FileAccessed entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The client's FileServerId becomes ServerId.
            return new FD_FilesAccessed()
            {
                FileName = entity.FileName,
                ServerId = entity.FileServerId
            };
        }
    }
}
