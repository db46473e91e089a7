/*
 * Describes one downloadable file for a service tool: its name, paths, version, two description
 * lines, dates, the flags IsPatchFile, Deployed and AutoApply, and an optional ExecutionScript.
 * Every member is a plain auto-property with no logic, and Validate accepts every instance.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class FileDownloadData : EntityBase<IFileDownloadData>, IFileDownloadData
    {
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true;
            return result;
        }

        /// <summary>
        /// SequenceNumber is a non-nullable long that defaults to 0; the class neither assigns nor
        /// checks it.
        /// </summary>
        public long SequenceNumber
        {
            get;
            set;
        }

        public IServiceTool ServiceTool
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public string FilePath
        {
            get;
            set;
        }

        public string StoragePath
        {
            get;
            set;
        }

        public string Version
        {
            get;
            set;
        }

        public string Description1
        {
            get;
            set;
        }

        public string Description2
        {
            get;
            set;
        }

        /// <summary>
        /// Date and NotificationDate are nullable and default to null, while the three bool flags
        /// default to false.
        /// </summary>
        public DateTime? Date
        {
            get;
            set;
        }

        public bool IsPatchFile
        {
            get;
            set;
        }

        public string ExecutionScript
        {
            get;
            set;
        }

        public bool Deployed
        {
            get;
            set;
        }

        public bool AutoApply
        {
            get;
            set;
        }

        public DateTime? NotificationDate
        {
            get;
            set;
        }
    }
}
