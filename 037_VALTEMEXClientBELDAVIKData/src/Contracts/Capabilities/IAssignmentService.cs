/*
 * Contract for assignments. It covers lookups by id and by CSA service order and assignment
 * identifiers, status queries, upserts from downloads or local edits, several forms of deletion,
 * attachment handling, email XML per assignment, and selections for queueing and contract sync.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IAssignmentService
    {
        IList<IAssignment> GetAllAssignments();
        IAssignment GetAssignment(Identifier<IAssignment> id);

        long AddUpdateAssignmentDownload(AssignmentContract contract);
        /// <summary>
        /// Both identifiers narrow the match, while the next method filters by service order alone.
        /// </summary>
        IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier);
        IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier);
        IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status);
        long AddUpdateAssignment(IAssignment assignment);

        /// <summary>
        /// The name limits deletion to assignments considered new, unlike the unconditional deletes
        /// below.
        /// </summary>
        void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier);
        void DeleteAssignment(IAssignment assignment);
        void DeleteAssignments(IList<IAssignment> assignments);
        void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier);

        /// <summary>
        /// days is the age threshold used to pick old queued assignments.
        /// </summary>
        IList<IAssignment> GetOldAssignmentQueues(int days);

        long AddAssignmentAttachment(IAssignmentAttachment attachment);
        void RemoveAssignmentAttachment(IAssignmentAttachment attachment);
        IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid);
        int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid);

        /// <summary>
        /// The email is stored per assignment as an XML string and read back as a string.
        /// </summary>
        long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml);
        string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid);

        IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier);

        IList<IAssignment> GetAssignmentsForContractSync();
    }
}
