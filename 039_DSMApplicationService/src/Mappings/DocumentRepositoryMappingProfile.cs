/*
 * AutoMapper profile that turns a certificate-document query into a repository filter and turns
 * queued document rows back into response objects. The request's Status flags are split: the
 * Cancelled flag becomes a boolean, while the Printed, Created and Transferred flags become a list
 * of entity statuses. Each queue row maps to a CertificateDocumentInfo whose FilesInfo comes from
 * the same row through the third map, so that map must stay registered. Status mapping gives
 * cancellation priority and throws for any status outside the three known ones.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Documents;
using AutoMapper;
using DSMApplication.Service.V1.DataAccess;

namespace DSMApplication.Service.Mappings
{
    public class DocumentRepositoryMappingProfile: Profile
    {
        public DocumentRepositoryMappingProfile()
        {
            CreateMap<QueryCertificateDocumentsRequest, ServiceDocumentsFilter>()
                .ForMember(t => t.DeviceId, o => o.MapFrom(s => s.DeviceId))
                .ForMember(t => t.ModifiedDateFrom, o => o.MapFrom(s => s.ModifiedDateFrom))
                .ForMember(t => t.ModifiedDateTo, o => o.MapFrom(s => s.ModifiedDateTo))
                .ForMember(t => t.Printed, o => o.MapFrom(s => s.Printed))
                .ForMember(t => t.Transferred, o => o.MapFrom(s => s.Transferred))
				.ForMember(t => t.Cancelled, o => o.ResolveUsing(s => s.Status.HasFlag(ServiceDocumentStatuses.Cancelled)))
			    .ForMember(t => t.DocumentTypeCodes, o => o.MapFrom(s => s.CertficateCodes))
                .ForMember(t => t.Statuses, o => o.ResolveUsing(s => MapStatusesToFilter(s.Status)));

            CreateMap<ServiceDocumentQueue, CertificateDocumentInfo>()
                .ForMember(t => t.CertificateId, o => o.MapFrom(s => s.DocumentId))
                .ForMember(t => t.DeviceId, o => o.MapFrom(s => s.DeviceId))
                .ForMember(t => t.Status, o => o.ResolveUsing(q => MapStatusToResponse(q)))
                .ForMember(t => t.ModifiedDate, o => o.MapFrom(s => s.LastUpdated))
                .ForMember(t => t.FilesInfo, o => o.MapFrom(s => s));

            CreateMap<ServiceDocumentQueue, CertificateDocumentFilesInfo>()
                .ForMember(t => t.MainDataFilePath,
                    o => o.ResolveUsing(info => string.IsNullOrEmpty(info.DataFilePath)
                        ? info.FilePath
                        : info.OriginalDataFilePath))
                .ForMember(t => t.ReportFilePath, o => o.MapFrom(s => s.PdfFilePath))
                .ForMember(t => t.TransformedDataFilePath, o => o.MapFrom(s => s.DataFilePath));
        }

        static ServiceDocumentStatus MapStatusToResponse(ServiceDocumentQueue info)
        {
            // A canceled row reports Canceled regardless of its DocumentStatus.
            if (info.Canceled)
            {
                return ServiceDocumentStatus.Canceled;
            }

            switch (info.DocumentStatus)
            {
                case VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Created:
                    return ServiceDocumentStatus.Created;
                case VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Printed:
                    return ServiceDocumentStatus.Printed;
                case VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Transferred:
                    return ServiceDocumentStatus.Transferred;
                default:
                    // Any other entity status makes mapping that row fail with this exception.
                    throw new NotSupportedException($"Not supported document status {info.DocumentStatus}");
            }
        }

        /// <summary>
        /// Lazily yields entity statuses in the order Printed, Created, Transferred and ignores the
        /// Cancelled flag.
        /// </summary>
        static IEnumerable<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus> MapStatusesToFilter(ServiceDocumentStatuses statuses)
        {
            if (statuses.HasFlag(ServiceDocumentStatuses.Printed))
            {
                yield return VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Printed;
            }

            if (statuses.HasFlag(ServiceDocumentStatuses.Created))
            {
                yield return VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Created;
            }

            if (statuses.HasFlag(ServiceDocumentStatuses.Transferred))
            {
                yield return VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ServiceDocumentStatus.Transferred;
            }
        }
    }
}
