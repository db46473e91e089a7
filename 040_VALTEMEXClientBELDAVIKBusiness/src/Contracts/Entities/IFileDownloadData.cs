namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface of settings related to the file download.
    /// </summary>
    public interface IFileDownloadData : IEntity<IFileDownloadData>
    {
        /// <summary>
        /// Gets or sets sequence number.
        /// </summary>
        long SequenceNumber
        {
            // Sequence number of the download entry.
            get; set;
        }

        /// <summary>
        /// Gets or sets ServiceTool entity.
        /// </summary>
        IServiceTool ServiceTool
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets file name.
        /// </summary>
        string FileName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets file path.
        /// </summary>
        string FilePath
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets storage path.
        /// </summary>
        string StoragePath
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets version of file.
        /// </summary>
        string Version
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets description 1.
        /// </summary>
        string Description1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        string Description2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets download date.
        /// </summary>
        DateTime? Date
        {
            // Nullable: null until the file has been downloaded.
            get; set;
        }

        /// <summary>
        /// Gets or sets is patch value indicating whether it is a patch file.
        /// </summary>
        bool IsPatchFile
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets execution script path.
        /// </summary>
        string ExecutionScript
        {
            // Path of a script to run; null or empty when nothing needs to run.
            get; set;
        }

        /// <summary>
        /// Gets or sets value indicating whether file is already deployed.
        /// </summary>
        bool Deployed
        {
            // Set once the file has been applied, so it is not deployed again.
            get; set;
        }

        /// <summary>
        /// Gets or sets value indicating whether file should be apply automaically.
        /// </summary>
        bool AutoApply
        {
            // When true, the file is applied without asking the user.
            get; set;
        }

        /// <summary>
        /// Gets or sets value that indicates that user has been notified abou this file.
        /// </summary>
        DateTime? NotificationDate
        {
            // Despite its summary this is a date, not a flag: null means the user has not been
            // notified.
            get; set;
        }
    }
}
