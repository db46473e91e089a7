/*
 * Defines the rules for a request to copy a PDF into readable storage: a non-null request and five
 * non-empty fields.
 */
using System;
using FluentValidation;
using VALTEMEX.Core;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.ReportsFileManager
{
    public class CopyFileToReadableStorageRequestValidator : RequestValidator<CopyFileToReadableStorageRequest>
    {
        public CopyFileToReadableStorageRequestValidator()
        {
            // For a null request, the failure callback throws ArgumentException.
            RuleFor(x => x)
                .NotNull().OnAnyFailure(x => { throw new ArgumentException("Request cannot be null"); });

            // NotEmpty rejects null, empty and whitespace strings. These values build the readable
            // file name in ReportsFileManager.
            RuleFor(x => x.CertificateId)
                .NotEmpty();

            RuleFor(x => x.DeviceSerialNo)
                .NotEmpty();

            RuleFor(x => x.DeviceModelName)
                .NotEmpty();

            RuleFor(x => x.CustomerName)
                .NotEmpty();

            RuleFor(x => x.SourceFilePath)
                .NotEmpty();
        }
    }
}
