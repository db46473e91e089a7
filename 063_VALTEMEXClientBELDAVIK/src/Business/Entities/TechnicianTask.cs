using VALTEMEX.Business.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Task run for a technician, with its file, result, error flag and completion flag.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TechnicianTask : EntityBase<ITechnicianTask>, ITechnicianTask
    {
        /// <summary>
        /// Validates this TechnicianTask's Data
        /// </summary>
        public override ValidationResult Validate()
        {
            // Starts valid and is marked invalid only if a check fails.
            ValidationResult results = new ValidationResult { IsValid = true };

            // Only the name is required. FilePath, Type and Result may be empty, and ErrorOccurred
            // and Complete are not checked against each other.
            if (string.IsNullOrEmpty(this.Name))
            {
                results.IsValid = false;
                results.AddMessage(new ValidationMessage { Entity = this, Key = "NameRequired", Message = "Name is required" });
            }

            return results;
        }

        #region Properties
        /// <summary>
        /// Path to the file of the Technician Task
        /// </summary>
        public virtual string FilePath { get; set; }

        /// <summary>
        /// The type of Technician Task
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// The name of the Technician Task
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// The result of the Technician Task
        /// </summary>
        public virtual string Result { get; set; }

        /// <summary>
        /// Indicates whether or not an error has occurred when executing this task
        /// </summary>
        public virtual bool ErrorOccurred { get; set; }

        /// <summary>
        /// Indicates whether or not the Technician Task is Complete or not
        /// </summary>
        public virtual bool Complete { get; set; }

        #endregion
    }
}
