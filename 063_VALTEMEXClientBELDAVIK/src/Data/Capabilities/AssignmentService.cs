/*
 * Manages client-side assignment records and their attachments; every method opens its own
 * IDataAccess and disposes it on return. Downloaded assignments are written by the database
 * routine "AddUpdateAssignmentDownload". AddUpdateAssignment instead saves the entity, reusing the
 * id of an existing row when the service order identifier, assignment identifier and
 * CreatedLocally all match. Delete requests for downloaded assignments are guarded. A row is
 * removed only in status "N", or in status "I" when no signature or CsaDate is present. Otherwise
 * an ActivityLog entry linked to the "DSM" service tool records that the delete was ignored.
 * DeleteDownloadedAssignment calls GetAssignmentAttachmentsByAssignment and
 * RemoveAssignmentAttachment, and each of those opens its own separate data access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Core;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using NHibernate;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class AssignmentService : IAssignmentService
    {
        /// <summary>
        /// Source of data access sessions; every method opens one inside a using block and releases
        /// it before returning.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public AssignmentService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IAssignment> GetAllAssignments()
        {
            using (IDataAccess db = _dac.Open())
            {
                return (from m in db.Query<Assignment>() select m).ToList().Cast<IAssignment>().ToList();
            }
        }

        public IAssignment GetAssignment(Identifier<IAssignment> id)
        {
            using (IDataAccess db = _dac.Open())
            {
                return db.Read<Assignment>(id.Id);
            }
        }

        public long AddUpdateAssignmentDownload(AssignmentContract contract)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Parameters are bound by name without explicit types, and the row is written by
                // the named database routine rather than by Save; its long result is returned.
                List<IParameter> parameters = new List<IParameter>()
            {
                db.GetParameter("CSAAssignmentIdentifier", contract.CSAAssignmentIdentifier),
                db.GetParameter("CSAServiceOrderIdentifier", contract.CSAServiceOrderIdentifier),
                db.GetParameter("AssignmentXml", contract.AssignmentXml),
                db.GetParameter("AssignmentType", contract.AssignmentType),
                db.GetParameter("ETA", contract.ETA),
                db.GetParameter("Duration", contract.Duration),
                db.GetParameter("CustomerName",contract.CustomerName),
                db.GetParameter("CustomerAddress", contract.CustomerAddress),
                db.GetParameter("CustomerCity", contract.CustomerCity),
                db.GetParameter("CustomerLocationNumber", contract.CustomerLocationNumber),
                db.GetParameter("WorkDescription", contract.WorkDescription),
                db.GetParameter("Country", contract.Country),
                db.GetParameter("PostalCode", contract.PostalCode),
                db.GetParameter("StateProvince", contract.StateProvince),
                db.GetParameter("LastUpdateDate", contract.LastUpdateDate),
                db.GetParameter("AssignmentIObjects", contract.AssignmentIObjects)
            };

                return db.ExecuteScalar<long>("AddUpdateAssignmentDownload", parameters, true);
            }
        }

        public IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Both identifiers must match. ToList enumerates the query while the session is
                // still open.
                return (from m in db.Query<Assignment>() where m.CSAServiceOrderIdentifier == csaserviceorderidentifier && m.CSAAssignmentIdentifier == csaassignmentidentifier select m).Cast<IAssignment>().ToList();
            }
        }

        public void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Only rows not created locally are considered. SingleOrDefault yields null when
                // none match and throws if more than one matches.
                Assignment assignment = (from m in db.Query<Assignment>() where m.CSAServiceOrderIdentifier == csaserviceorderidentifier && m.CSAAssignmentIdentifier == csaassignmentidentifier && m.CreatedLocally != true select m).SingleOrDefault();

                // Deletes only a new assignment (status "N"). A missing row or any other status
                // falls through to the log branch, and the status is never read when the
                // assignment is null.
                if (assignment != null && assignment.AssignmentStatus.Code == "N")
                {
                    db.Delete(assignment);
                }
                else
                {
                    // When no "DSM" service tool exists, SingleOrDefault yields null and the log
                    // entry is created with ServiceTool null.
                    ServiceTool svctool = (from x in db.Query<ServiceTool>() where x.Name == "DSM" select x).SingleOrDefault();
                    ActivityLog log = new ActivityLog()
                    {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message = string.Format("CSA Assignment Delete was ignored for Assignment ID: {0}", csaassignmentidentifier),
                        ServiceTool = svctool
                    };
                    db.Save(log);
                }
            }
        }

        public void DeleteAssignment(IAssignment assignment)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Re-reads the row by id in this session, so the delete acts on an instance loaded
                // here rather than on the caller's object.
                IAssignment assignmentToDelete = db.Read<IAssignment>(assignment.Id);
                db.Delete(assignmentToDelete);
            }
        }

        public void DeleteAssignments(IList<IAssignment> assignments)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Every item is re-read and deleted within one shared session; an empty list
                // deletes nothing.
                foreach (IAssignment item in assignments)
                {
                    IAssignment assignmentToDelete = db.Read<IAssignment>(item.Id);
                    db.Delete(assignmentToDelete);
                }
            }
        }

        public IList<IAssignment> GetOldAssignmentQueues(int days)
        {
            using (IDataAccess db = _dac.Open())
            {
                // DateTime.Today has no time part. With days = 7, the cutoff is midnight at the
                // start of the day seven days back: an ETA at that midnight is included, and an
                // ETA later that day is not.
                IList<Assignment> queueCleanOut = (from m in db.Query<Assignment>() where m.ETA <= DateTime.Today.AddDays(-days) select m).ToList();
                return queueCleanOut.Cast<IAssignment>().ToList();
            }
        }

        public IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier)
        {
            using (IDataAccess db = _dac.Open())
            {
                return (from m in db.Query<Assignment>() where m.CSAServiceOrderIdentifier == csaserviceorderidentifier select m).ToList().Cast<IAssignment>().ToList();
            }
        }

        public IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier)
        {
            using (IDataAccess db = _dac.Open())
            {
                return (from m in db.Query<Assignment>() where m.CSAAssignmentIdentifier == assignmentidentifier select m).ToList().Cast<IAssignment>().ToList();
            }
        }

        public IList<IAssignment> GetAssignmentsForContractSync()
        {
            using (IDataAccess db = _dac.Open())
            {
                // Returns only downloaded assignments (CreatedLocally false) whose status code is
                // "N" or "I".
                return (from m in db.Query<Assignment>() where m.CreatedLocally == false && (m.AssignmentStatus.Code == "N" || m.AssignmentStatus.Code == "I") select m).ToList().Cast<IAssignment>().ToList();
            }
        }

        public IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status)
        {
            using (IDataAccess db = _dac.Open())
            {
                // The status code is compared exactly, so only assignments with that precise code
                // are returned.
                return (from m in db.Query<Assignment>() where m.AssignmentStatus.Code == status select m).ToList().Cast<IAssignment>().ToList();
            }
        }

        public long AddUpdateAssignment(IAssignment assignment)
        {
            using (IDataAccess db = _dac.Open())
            {
                // CreatedLocally is part of the match, so a local and a downloaded assignment with
                // the same identifiers stay separate rows. More than one match makes
                // SingleOrDefault throw.
                Assignment asgn = (from m in db.Query<Assignment>() where m.CSAServiceOrderIdentifier == assignment.CSAServiceOrderIdentifier && m.CSAAssignmentIdentifier == assignment.CSAAssignmentIdentifier && m.CreatedLocally == assignment.CreatedLocally select m).SingleOrDefault();
                if (asgn != null)
                {
                    // Copies the existing row's id onto the passed entity so the save targets that
                    // row.
                    assignment.EntityId.Id = asgn.EntityId.Id;
                }
                return db.Save(assignment);
            }
        }

        public long AddAssignmentAttachment(IAssignmentAttachment attachment)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Returns the value Save produces for the new attachment.
                return db.Save<IAssignmentAttachment>(attachment);
            }
        }

        public void RemoveAssignmentAttachment(IAssignmentAttachment attachment)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Re-reads the attachment in this session before deleting it, just as
                // DeleteAssignment does.
                IAssignmentAttachment att = db.Read<IAssignmentAttachment>(attachment.Id);
                db.Delete(att);
            }
        }

        public IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Filters on the attachment's Assignment reference, so only attachments of that
                // one assignment are returned.
                return (from m in db.Query<AssignmentAttachment>() where m.Assignment.Id == assignmentid.Id select m).ToList().Cast<IAssignmentAttachment>().ToList();
            }
        }

        public int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Count runs on the query itself, so the attachments are not loaded.
                return (from m in db.Query<AssignmentAttachment>() where m.Assignment.Id == assignmentid.Id select m).Count();
            }
        }

        public long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml)
        {
            using (IDataAccess db = _dac.Open())
            {
                Assignment asgn = (from m in db.Query<Assignment>() where m.Id == assignmentid.Id select m).SingleOrDefault();
                if (asgn != null)
                {
                    // Only EmailXml changes. The loaded entity is then saved back and the value of
                    // Save is returned.
                    asgn.EmailXml = emailXml;
                }
                return db.Save(asgn);
            }
        }

        public string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid)
        {
            using (IDataAccess db = _dac.Open())
            {
                Assignment asgn = (from m in db.Query<Assignment>() where m.Id == assignmentid.Id select m).SingleOrDefault();
                if (asgn != null)
                {
                    // Null is returned both when no assignment has this id and when its EmailXml
                    // is null.
                    return asgn.EmailXml;
                }
                return null;
            }
        }

        public void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            using (IDataAccess db = _dac.Open())
            {
                // Uses the same lookup as DeleteAssignmentIfNew: only assignments not created
                // locally, and several matches make SingleOrDefault throw.
                Assignment assignment = (from m in db.Query<Assignment>() where m.CSAServiceOrderIdentifier == csaserviceorderidentifier && m.CSAAssignmentIdentifier == csaassignmentidentifier && m.CreatedLocally != true select m).SingleOrDefault();
                IList<IAssignmentAttachment> attachments = new List<IAssignmentAttachment>();
                // Loaded once up front because each log branch below links its entry to this tool.
                ServiceTool svctool = (from x in db.Query<ServiceTool>() where x.Name == "DSM" select x).SingleOrDefault();

                if (assignment == null)
                {
                    //Assignment record not found
                    ActivityLog log = new ActivityLog()
                    {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message = string.Format("CSA Assignment Delete was ignored because no assignment on client for Assignment ID: {0}", csaassignmentidentifier),
                        ServiceTool = svctool
                    };
                    db.Save(log);
                    // Returning here skips the attachment lookup and every later guard.
                    return;
                }
                // Attachments are read before the guards through the public method, which opens
                // its own data access.
                attachments = (IList<IAssignmentAttachment>)GetAssignmentAttachmentsByAssignment(assignment.EntityId);
                // A non-empty signature blocks the delete whatever the status. A null or
                // zero-length signature counts as no signature.
                if (assignment?.CustomerSignature != null && assignment.CustomerSignature.Length > 0)
                {
                    // Signature Was Found
                    ActivityLog log = new ActivityLog()
                    {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message = string.Format("CSA Assignment Delete was ignored because confirmation has customer signature captured for Assignment ID: {0}", csaassignmentidentifier),
                        ServiceTool = svctool
                    };
                    db.Save(log);
                    return;
                }
                if (assignment != null)
                {
                    // A non-null CsaDate blocks the delete, even for status "N".
                    if (assignment.CsaDate != null)
                    {
                        // CSA Data Was Found
                        ActivityLog log = new ActivityLog()
                        {
                            TimeStamp = DateTime.Now,
                            AreaOccurred = "AssignmentDownload",
                            Message = string.Format("CSA Assignment Delete was ignored because confirmation has CSA generated for Assignment ID: {0}", csaassignmentidentifier),
                            ServiceTool = svctool
                        };
                        db.Save(log);
                        return;
                    }
                }

                try
                {
                    // At this point the signature is null or empty and CsaDate is null, so the
                    // signature test in the "I" branch always holds and that branch depends only
                    // on status "I".
                    if (assignment != null && assignment.AssignmentStatus.Code == "N")
                    {
                        db.Delete(assignment);
                    }
                    else if (assignment != null && assignment.AssignmentStatus.Code == "I" && (assignment.CustomerSignature == null || assignment.CustomerSignature.Length == 0))
                    {
                        //Remove Attachments without SendAssignment Acknowledgement
                        if (attachments.Count > 0)
                        {
                            // Each attachment is deleted through RemoveAssignmentAttachment, in
                            // its own data access, before the assignment itself is deleted here.
                            attachments.ForEach(RemoveAssignmentAttachment);
                        }

                        //Now remove the Assignment
                        db.Delete(assignment);
                    }
                    else
                    {
                        // Any status other than "N" or "I" leaves the assignment in place and only
                        // records that the delete was ignored.
                        ActivityLog log = new ActivityLog()
                        {
                            TimeStamp = DateTime.Now,
                            AreaOccurred = "AssignmentDownload",
                            Message = string.Format("CSA Assignment Delete was ignored for Assignment ID: {0}", csaassignmentidentifier),
                            ServiceTool = svctool
                        };
                        db.Save(log);
                    }
                }
                catch (Exception)
                {
                    // The failure is logged with IsError set, saved in the same session, and then
                    // rethrown with its original stack trace so callers still see it.
                    ActivityLog log = new ActivityLog()
                    {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message = string.Format("CSA Assignment Delete was ignored because a error was encountered while updating assignment for Assignment ID: {0}", csaassignmentidentifier),
                        ServiceTool = svctool,
                        IsError = true
                    };
                    db.Save(log);
                    throw;
                }
            } 
        }
    }
}
