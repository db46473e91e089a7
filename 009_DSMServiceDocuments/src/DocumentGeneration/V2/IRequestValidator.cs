/*
 * Provides the shared request-validation base and a lookup from a service tool's name to its
 * `ServiceToolType`. Request validators derive from `RequestValidator`, declare FluentValidation
 * rules in their constructors and call `ValidateRequest`. That call either returns quietly or
 * throws one `ArgumentException` listing every failed rule. The tool lookup is used when choosing
 * configuration folders. It fails loudly for unrecognised names rather than falling back to a
 * default.
 */
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Text;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    public interface IRequestValidator<in T>
    {
        void ValidateRequest( T instance );
    }

    /// <summary>
    /// `T` is limited to reference types, which lets the derived validators test the request itself
    /// for null.
    /// </summary>
    public abstract class RequestValidator<T> : AbstractValidator<T>, IRequestValidator<T> where T : class
    {
        /// <summary>
        /// Runs all rules declared by the derived validator and converts failures into an
        /// exception, so callers need no result handling.
        /// </summary>
        public void ValidateRequest( T instance )
        {
            var validationResult = Validate( instance );
            if (!validationResult.IsValid)
            {
                var message = new StringBuilder( "Request validation error(s):" );
                foreach (var error in validationResult.Errors)
                    message.AppendLine( "\t" + error.ErrorMessage );
                throw new ArgumentException( message.ToString() );
            }
        }
    }

    public static class ServiceToolExtensions
    {
        /// <summary>
        /// Matches on the upper-cased name, so "Insite", "InSite" and "INSITE" all give `InSite`.
        /// `Name` must not be null, or `ToUpper` throws.
        /// </summary>
        public static ServiceToolType GetToolType( this IServiceTool serviceTool )
        {
            switch (serviceTool.Name.ToUpper())
            {
                case "MIRACAL":
                    return ServiceToolType.MiraCal;
                case "INSITE":
                    return ServiceToolType.InSite;
                case "DSM":
                    return ServiceToolType.Dsm;
                case "LARS II":
                    return ServiceToolType.Lars2;
                case "LARS III":
                    return ServiceToolType.Lars3;
                case "WINDATABACK":
                    return ServiceToolType.WinDataBack;
                case "MIRACAL PLUS":
                    return ServiceToolType.MiraCalPlus;
                // The enum member is used as it stands.
                case "RETAIL SUITE":
                    return ServiceToolType.RealSuite;
                case "D RECS":
                    return ServiceToolType.DRecs;
                case "DOCGENERATOR":
                    return ServiceToolType.DocGenerator;
                case "LABEL DESIGNER":
                    return ServiceToolType.LabelDesigner;
                case "V5 SERVICE ACCESS":
                    return ServiceToolType.V5ServiceAccess;
                case "V5 HEAD CALIBRATION":
                    return ServiceToolType.V5HeadCalibration;
                default:
                    // Any unmatched name stops the caller with `NotSupportedException`, including
                    // names that differ only by extra spaces.
                    throw new NotSupportedException( $"Unknown tool \'{serviceTool.Name}\'" );
            }
        }
    }
}
