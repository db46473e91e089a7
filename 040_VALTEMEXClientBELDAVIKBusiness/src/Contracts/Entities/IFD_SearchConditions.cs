namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for DownloadSearchConditions.
    /// </summary>
    public interface IFD_SearchConditions : IEntity<IFD_SearchConditions>
    {
        /// <summary>
        /// Gets or sets FileType
        /// </summary>
        string FileType { get; set; }

        /// <summary>
        /// Gets or sets Division
        /// </summary>
        string Division { get; set; }

        /// <summary>
        /// Gets or sets SBU
        /// </summary>
        string SBU { get; set; }

        /// <summary>
        /// Gets or sets Model
        /// </summary>
        string Model { get; set; }

        /// <summary>
        /// Gets or sets ServiceType
        /// </summary>
        string ServiceType { get; set; }

        /// <summary>
        /// Gets or sets ModifiedOnStart
        /// </summary>
        Nullable<DateTime> ModifiedOnStart { get; set; }

        /// <summary>
        /// Gets or sets ModifiedOnEnd
        /// </summary>
        Nullable<DateTime> ModifiedOnEnd { get; set; }

        /// <summary>
        /// Gets or sets FreeTextPhrase
        /// </summary>
        string FreeTextPhrase { get; set; }

        /// <summary>
        /// Gets or sets ResultsHit
        /// </summary>
        int ResultsHit { get; set; }

        /// <summary>
        /// Upload flag, the same one that IFD_FileAccessed carries.
        /// </summary>
        bool UploadedToServer { get; set; }
    }
}
