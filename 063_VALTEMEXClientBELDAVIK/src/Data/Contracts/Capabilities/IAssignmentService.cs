/*
 * Declares the internal assignment store. It has lookups by identifier, by service order and
 * assignment identifiers, by status code or by assignment identifier, and add/update from a
 * downloaded AssignmentContract or a local IAssignment. It also covers several delete variants,
 * attachment add, remove, list and count, email XML read and write, and queries for old queues and
 * contract sync.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IAssignmentService
    {
        IList<IAssignment> GetAllAssignments();

        IAssignment GetAssignment(Identifier<IAssignment> id);

        long AddUpdateAssignmentDownload(AssignmentContract contract);

        /// <summary>
        /// Lookups by identifier strings return lists, so callers must handle zero or several
        /// matches.
        /// </summary>
        IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier);

        IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier);

        IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status);

        long AddUpdateAssignment(IAssignment assignment);

        /// <summary>
        /// Takes the same two identifier strings as DeleteDownloadedAssignment; both are separate
        /// members, so callers pick one explicitly.
        /// </summary>
        void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier);

        void DeleteAssignment(IAssignment assignment);

        void DeleteAssignments(IList<IAssignment> assignments);

        void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier);

        /// <summary>
        /// Takes the age threshold as a whole number of days.
        /// </summary>
        IList<IAssignment> GetOldAssignmentQueues(int days);

        long AddAssignmentAttachment(IAssignmentAttachment attachment);

        void RemoveAssignmentAttachment(IAssignmentAttachment attachment);

        IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid);

        int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid);

        /// <summary>
        /// Email content is written and read as one XML string keyed by assignment identifier; the
        /// write returns a long.
        /// </summary>
        long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml);

        string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid);

        IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier);

        IList<IAssignment> GetAssignmentsForContractSync();
    }
}
