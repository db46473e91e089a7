/*
 * Operations on assignments and their attachments. Callers can initialize new entities and read
 * assignments by id, by CSA service order and assignment identifiers, by status code or by
 * assignment identifier. Other calls save downloads and local edits, delete by several paths, and
 * find old queues by age in days. The interface also matches two assignments and stores email XML
 * for each assignment.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Common.Logging;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    #endregion

    public interface IAssignmentProcess
    {
        #region Assignment...

        IAssignment InitializeAssignment();

        IAssignmentAttachment InitializeAssignmentAttachment();

        IList<IAssignment> GetAllAssignmentsWithAttachments();

        IAssignment GetAssignment(Identifier<IAssignment> id);

        long AddUpdateAssignmentDownload(AssignmentContract contract);

        /// <summary>
        /// Returns a list, so callers must handle zero or several matches for the identifier pair.
        /// </summary>
        IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier);

        IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier);

        IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status);

        long AddUpdateAssignment(IAssignment assignment);

        void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier);

        void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier);

        void DeleteAssignment(IAssignment assignment);

        void DeleteAssignments(IList<IAssignment> assignment);

        /// <summary>
        /// days comes from the caller; the implementation computes the age cut-off from it.
        /// </summary>
        IList<IAssignment> GetOldAssignmentQueues(int days);

        long AddAssignmentAttachment(IAssignmentAttachment attachment);

        void RemoveAssignmentAttachments(IList<IAssignmentAttachment> assignmentAttachment);

        void RemoveAssignmentAttachment(IAssignmentAttachment attachment);

        IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid);

        /// <summary>
        /// Argument order matters: the selected assignment comes first and the unmatched one
        /// second.
        /// </summary>
        void MatchAssignment(IAssignment selectedAssignment, IAssignment unmatchedAssignment);

        int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid);

        /// <summary>
        /// Stores email content as an XML string keyed by assignment id;
        /// GetAssignmentEmailByAssignment reads it back.
        /// </summary>
        long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml);

        string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid);

        IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier);

        IList<IAssignment> GetAssignmentsForContractSync();

        #endregion Assignment...
    }
}
