/*
 * Converts between contract-side assignment types and the local model: attachments, cover letters
 * and work confirmations. AssignmentMappingProfile declares the AutoMapper maps. The extension
 * methods call the static AutoMapper.Mapper, so they rely on AutoMapperEvnovikConfig.Configure
 * having registered this profile first. Turning a model Attachment back into an assignment
 * attachment is the exception: it is built through the assignment process proxy and filled by
 * hand.
 */
using AutoMapper;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Customers.Dto;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using BELDAVIK.EVNOVIK.Model;

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class AssignmentMappingProfile : Profile
    {
        public AssignmentMappingProfile()
        {
            // Same-type maps let a mapped copy of an object be made; Clone below uses the
            // WorkConfirmation one.
            CreateMap<CustomerDetails, CustomerDetails>()
                .IgnoreUnmappedProperties();

            CreateMap<WorkConfirmation, WorkConfirmation>()
                .IgnoreUnmappedProperties();

            CreateMap<IAssignmentAttachment, Attachment>()
                .IgnoreUnmappedProperties();

            CreateMap<CoverLetter, CoverPage>()
                .IgnoreUnmappedProperties();

            CreateMap<CoverPage, CoverLetter>()
                .IgnoreUnmappedProperties();
        }
    }

    public static class AssignmentMappingExtensions
    {
        // Assignment Attachment Extensions
        public static Attachment ToAttachment(this IAssignmentAttachment assignmentAttachment)
        {
            return AutoMapper.Mapper.Map<IAssignmentAttachment, Attachment>(assignmentAttachment);
        }

        public static IAssignmentAttachment ToAssignmentAttachment(this Attachment attachment, IAssignment assign)
        {
            // The new attachment comes from the process proxy, not the mapper. AttachmentType,
            // FilePath, Name, SystemName and FileSize are copied here, and the result is linked to
            // the given assignment. Every other property keeps whatever
            // InitializeAssignmentAttachment set.
            var assignmentAttachment = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>().Call(x => x.InitializeAssignmentAttachment());
            assignmentAttachment.AssignmentAttachmentType = attachment.AttachmentType;
            assignmentAttachment.FilePath = attachment.FilePath;
            assignmentAttachment.Name = attachment.Name;
            assignmentAttachment.SystemName = attachment.SystemName;
            assignmentAttachment.FileSize = attachment.FileSize;
            assignmentAttachment.Assignment = assign;

            return assignmentAttachment;
        }


        // CoverLetter Extensions
        public static Model.CoverLetter ToCoverLetter(this CoverPage coverPage)
        {
            return AutoMapper.Mapper.Map<CoverPage, Model.CoverLetter>(coverPage);
        }

        public static CoverPage ToCoverPage(this Model.CoverLetter coverLetter)
        {
            return AutoMapper.Mapper.Map<Model.CoverLetter, CoverPage>(coverLetter);
        }


        /// <summary>
        /// Mapping a WorkConfirmation onto its own type returns a new instance filled from the
        /// source.
        /// </summary>
        public static Model.WorkConfirmation Clone(this Model.WorkConfirmation confirmation)
        {
            return AutoMapper.Mapper.Map<Model.WorkConfirmation, Model.WorkConfirmation>(confirmation);
        }
    }
}
