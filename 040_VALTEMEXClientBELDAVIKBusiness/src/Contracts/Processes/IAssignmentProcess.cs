/*
 * Assignment operations: creating blank assignments and attachments, reading by id, by status code
 * or by CSA service order and assignment identifiers, adding or updating from downloads or
 * entities, several deletes, attachment and email handling, and selection for contract sync.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AssignmentProcessContracts))]
    public interface IAssignmentProcess
    {
        IAssignment InitializeAssignment();
        IAssignmentAttachment InitializeAssignmentAttachment();

        IList<IAssignment> GetAllAssignmentsWithAttachments();

        IAssignment GetAssignment(Identifier<IAssignment> id);

        long AddUpdateAssignmentDownload(AssignmentContract contract);

        /// <summary>
        /// Both identifiers are plain strings; GetAssignmentsByCSAServiceOrderIdentifier narrows by
        /// service order only, and GetAssignmentsByAssignmentIdentifier by the assignment
        /// identifier only.
        /// </summary>
        IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier);
        
        IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier);
        
        IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status);

        long AddUpdateAssignment(IAssignment assignment);

        /// <summary>
        /// DeleteAssignmentIfNew and DeleteDownloadedAssignment take the same identifier pair and
        /// differ here only in name.
        /// </summary>
        void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier);
        void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier);

        void DeleteAssignment(IAssignment assignment);

        void DeleteAssignments(IList<IAssignment> assignment);

        /// <summary>
        /// Takes a whole number of days.
        /// </summary>
        IList<IAssignment> GetOldAssignmentQueues(int days);

        #region AssignmentAttachment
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

        #endregion

        #region Email

        /// <summary>
        /// The email is passed as a string named emailXml, keyed by assignment id, and
        /// GetAssignmentEmailByAssignment returns a string in turn.
        /// </summary>
        long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml);

        string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid);

        #endregion
            
        IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier);

        /// <summary>
        /// Gets the assignments to synchronize with contracts
        /// </summary>
        IList<IAssignment> GetAssignmentsForContractSync();
    }
}
