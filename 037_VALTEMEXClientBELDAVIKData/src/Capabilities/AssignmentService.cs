/*
 * Reads, saves and deletes assignment records and their attachments, giving each public method its
 * own session from the injected data access component that is disposed when the method returns.
 * Lookups filter by service order and assignment identifiers, status code, ETA age or record id,
 * and materialize lists inside the session. Writes either run the AddUpdateAssignmentDownload
 * procedure or save entities whose id is first matched to an existing row. Delete requests coming
 * from the download are conditional: when an assignment is not removed, a row is written to
 * ActivityLog and linked to the service tool named "DSM".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using Assignment = VALTEMEX.Client.BELDAVIK.Data.Entities.Assignment;
using ServiceTool = VALTEMEX.Client.BELDAVIK.Data.Entities.ServiceTool;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    class AssignmentService : IAssignmentService {
        /// <summary>
        /// The only state kept between calls, and the source of every session opened below.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public AssignmentService(IDataAccessComponent dac) {
            this._dac = dac;
        }

        /// <summary>
        /// The customer name shown on each assignment is overridden by a pending customer change
        /// when one exists for the same location number.
        /// </summary>
        public IList<IAssignment> GetAllAssignments() {
            using(var da = this._dac.Open()) {
                var proposedCustomerChange = da.Query<ProposedCustomerChange>();
                var customers = da.Query<Customer>();

                // The change's CustomerId is joined to the customer's Id, so each pair carries the
                // proposed name together with the location number of the customer it belongs to.
                Expression<Func<ProposedCustomerChange, long>> foreignKeySelector = customerChange => customerChange.CustomerId;
                Expression<Func<Customer, long>> primaryKeySelector = customer => customer.Id;
                // The join is materialized here so the per-assignment lookup below runs against an
                // in-memory list. When several changes share a location, FirstOrDefault takes the
                // first one in list order.
                var resultsCollection = proposedCustomerChange.Join(customers, foreignKeySelector, primaryKeySelector, (customerChange, customer) => new { customerChange.Name, customer.LocationNumber }).ToList();

                // Example: an assignment at location 1200 with a pending change named "North
                // Depot" for a customer at 1200 is returned with that name. With no match, the
                // stored CustomerName is kept. The name is only set on the returned objects and is
                // not saved here.
                return da.Query<Assignment>()
                    .ToList()
                    .Select(assignment => {
                        assignment.CustomerName = resultsCollection.FirstOrDefault(l => l.LocationNumber == assignment.CustomerLocationNumber)?.Name
                            ?? assignment.CustomerName; return assignment;})
                    .Cast<IAssignment>()
                    .ToList<IAssignment>();
            }
        }

        /// <summary>
        /// Reads one assignment by the numeric value inside the identifier.
        /// </summary>
        public IAssignment GetAssignment(Identifier<IAssignment> id) {
            using(var da = this._dac.Open()) {
                return da.Read<Assignment>(id.Id);
            }
        }

        /// <summary>
        /// Each contract field is passed as a named parameter to the stored procedure, so these
        /// names must match its parameter names. The long it returns is passed straight back to the
        /// caller.
        /// </summary>
        public long AddUpdateAssignmentDownload(AssignmentContract contract) {
            using(var da = this._dac.Open()) {
                var parameters = new List<IParameter> {
                        da.GetParameter("CSAAssignmentIdentifier",contract.CSAAssignmentIdentifier),
                        da.GetParameter("CSAServiceOrderIdentifier", contract.CSAServiceOrderIdentifier),
                        da.GetParameter("AssignmentXml", contract.AssignmentXml),
                        da.GetParameter("AssignmentType", contract.AssignmentType),
                        da.GetParameter("ETA", contract.ETA),
                        da.GetParameter("Duration", contract.Duration),
                        da.GetParameter("CustomerName", contract.CustomerName),
                        da.GetParameter("CustomerAddress", contract.CustomerAddress),
                        da.GetParameter("CustomerCity", contract.CustomerCity),
                        da.GetParameter("CustomerLocationNumber", contract.CustomerLocationNumber),
                        da.GetParameter("WorkDescription", contract.WorkDescription),
                        da.GetParameter("Country", contract.Country),
                        da.GetParameter("PostalCode", contract.PostalCode),
                        da.GetParameter("StateProvince", contract.StateProvince),
                        da.GetParameter("LastUpdateDate", contract.LastUpdateDate),
                        da.GetParameter("AssignmentIObjects", contract.AssignmentIObjects)
                        };
                // The single scalar result of the procedure becomes this method's return value.
                return da.ExecuteScalar<long>("AddUpdateAssignmentDownload", parameters, true);
            }
        }

        /// <summary>
        /// Both identifiers must match. Because CreatedLocally is not part of the filter, a local
        /// and a downloaded copy of the same pair can both be returned.
        /// </summary>
        public IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier,
            string csaassignmentidentifier) {
            using(var da = this._dac.Open()) {
                return da.Query<Assignment>()
                    .Where(m => m.CSAServiceOrderIdentifier == csaserviceorderidentifier
                            && m.CSAAssignmentIdentifier == csaassignmentidentifier)
                    .Cast<IAssignment>()
                    .ToList<IAssignment>();
            }

        }

        /// <summary>
        /// This method will attempt to delete CSA Assignment if the tech has not taken action with the assignment
        /// If any action has been taken, the CSA Delete will be ignored and logged.
        /// </summary>
        public void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier) {
            // Only downloaded rows are considered, since CreatedLocally must be false.
            // SingleOrDefault throws if more than one row matches.
            using (var da = this._dac.Open()) {
                var assignment = da.Query<Assignment>()
                    .Where(m => m.CSAServiceOrderIdentifier == csaserviceorderidentifier
                            && m.CSAAssignmentIdentifier == csaassignmentidentifier && m.CreatedLocally == false)
                    .SingleOrDefault();

                // Assignment status = New
                if (assignment != null && assignment.AssignmentStatus.Code == "N") {
                    // The row is deleted only when it exists and its status code is "N". A missing
                    // row or any other status goes to the log branch instead.
                    da.Delete(assignment);
                } else {
                    // SingleOrDefault gives null when no tool named "DSM" exists, and the log
                    // entry is then saved without a tool.
                    var dsmServiceTool = da.Query<ServiceTool>().SingleOrDefault(x => x.Name == "DSM");
                    da.Save(new ActivityLog {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message =
                            $"CSA Assignment Delete was ignored for Assignment ID: {csaassignmentidentifier}",
                        ServiceTool = dsmServiceTool
                    });
                }
            }
        }

        /// <summary>
        /// The assignment is re-read by Id in this session, and that copy is deleted rather than
        /// the object the caller passed in.
        /// </summary>
        public void DeleteAssignment(IAssignment assignment) {
            using (var da = this._dac.Open()) {
                var assignmentObject = da.Read<IAssignment>(assignment.Id);
                da.Delete(assignmentObject);
            }
        }


        /// <summary>
        /// Every read and delete shares one session. An empty list opens the session and does
        /// nothing.
        /// </summary>
        public void DeleteAssignments(IList<IAssignment> assignments) {
            using(var da = this._dac.Open()) {
                foreach(var assignment in assignments) {
                    var assignmentObject = da.Read<IAssignment>(assignment.Id);
                    da.Delete(assignmentObject);
                }
            }
        }

        /// <summary>
        /// DateTime.Today is midnight, so with days = 7 the cutoff is midnight seven days ago. An
        /// ETA at exactly that moment is included, while a later time on the same day is not. A
        /// negative value moves the cutoff into the future.
        /// </summary>
        public IList<IAssignment> GetOldAssignmentQueues(int days) {
            using(var da = this._dac.Open()) {
                return da.Query<Assignment>().Where(m => m.ETA <= DateTime.Today.AddDays(-days)).ToList().Cast<IAssignment>().ToList<IAssignment>();
            }


        }

        /// <summary>
        /// Returns every assignment with this service order identifier, whether created locally or
        /// downloaded.
        /// </summary>
        public IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier) {
            using(var da = this._dac.Open()) {
                return da.Query<Assignment>()
                    .Where(m => m.CSAServiceOrderIdentifier == csaserviceorderidentifier)
                    .ToList()
                    .Cast<IAssignment>()
                    .ToList();
            }
        }

        /// <summary>
        /// Matches the assignment identifier alone, so rows from different service orders can be
        /// returned together.
        /// </summary>
        public IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier) {
            using(var da = this._dac.Open()) {
                return da.Query<Assignment>()
                    .Where(m => m.CSAAssignmentIdentifier == assignmentidentifier)
                    .ToList()
                    .Cast<IAssignment>()
                    .ToList();
            }
        }

        /// <summary>
        /// Selects downloaded assignments (not created locally) whose status code is "N" or "I".
        /// Rows with any other status are left out.
        /// </summary>
        public IList<IAssignment> GetAssignmentsForContractSync() {
            using(var da = this._dac.Open()) {
                return da.Query<Assignment>()
                    .Where(m => m.CreatedLocally == false
                                && (m.AssignmentStatus.Code == "N" || m.AssignmentStatus.Code == "I")
                           )
                    .ToList()
                    .Cast<IAssignment>()
                    .ToList();
            }
        }

        /// <summary>
        /// Compares the status code exactly, so the caller must pass the stored code such as "N".
        /// </summary>
        public IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status) { 
            using (var da = this._dac.Open()) {
                return da.Query<Assignment>()
                    .Where(m => m.AssignmentStatus.Code == status)
                    .ToList()
                    .Cast<IAssignment>()
                    .ToList();
            }
        }

        /// <summary>
        /// A row counts as existing when its service order identifier, assignment identifier and
        /// CreatedLocally flag all match. SingleOrDefault throws if two rows match.
        /// </summary>
        public long AddUpdateAssignment(IAssignment assignment) {
            using(var da = this._dac.Open()) {
               var assignmentObject= da.Query<Assignment>()
                    .Where(m => m.CSAServiceOrderIdentifier == assignment.CSAServiceOrderIdentifier && 
                                m.CSAAssignmentIdentifier == assignment.CSAAssignmentIdentifier &&
                                m.CreatedLocally   == assignment.CreatedLocally)
                    .SingleOrDefault();

                if (assignmentObject != null) {
                    // Copying the existing id onto the caller's entity makes Save update that row
                    // instead of inserting a second one. This changes the object the caller passed
                    // in.
                    assignment.EntityId.Id = assignmentObject.EntityId.Id;
                }

                // With no match the entity keeps whatever id it already had. The value Save
                // returns is passed back to the caller.
                return da.Save(assignment);
            }
        }

        /// <summary>
        /// Saves the attachment in its own session and returns Save's result.
        /// </summary>
        public long AddAssignmentAttachment(IAssignmentAttachment attachment) {
            using (var da = this._dac.Open()) {
                return da.Save(attachment);
            }
         
        }

        /// <summary>
        /// As with DeleteAssignment, the attachment is re-read by Id in this session before it is
        /// deleted.
        /// </summary>
        public void RemoveAssignmentAttachment(IAssignmentAttachment attachment) {
            using (var da = this._dac.Open()) {
                var attachmentObject = da.Read<IAssignmentAttachment>(attachment.Id);
                da.Delete(attachmentObject);
            }
        }
        /// <summary>
        /// Filters on the id of the attachment's related assignment.
        /// </summary>
        public IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid) {
            using(var da = this._dac.Open()) {
                return da.Query<AssignmentAttachment>()
                    .Where(m => m.Assignment.Id == assignmentid.Id)
                    .ToList()
                    .Cast<IAssignmentAttachment>()
                    .ToList();
            }
        }

        /// <summary>
        /// Uses the same filter as the attachment list above but returns only the number of
        /// matching rows.
        /// </summary>
        public int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid) {
            int i; 
            using (var da = this._dac.Open()) {
                i = da.Query<AssignmentAttachment>()
                    .Where(m => m.Assignment.Id == assignmentid.Id)
                    .Count();
                return i;
            }
            
        }

        /// <summary>
        /// When the row is found, its EmailXml is replaced with the new value and the row is saved.
        /// The result of Save is returned.
        /// </summary>
        public long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml) {
            using(var da = this._dac.Open()) {
                var assignment = da.Query<Assignment>()
                    .Where(m => m.Id == assignmentid.Id)
                    .SingleOrDefault();

                if (assignment != null) {
                    assignment.EmailXml = emailXml;
                }

                return da.Save(assignment);
            }
        }

        /// <summary>
        /// Returns null both when no row has this id and when the row's EmailXml is itself null.
        /// </summary>
        public string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid) {
            using (var da = this._dac.Open()) {
                var assignment = da.Query<Assignment>()
                    .Where(m => m.Id == assignmentid.Id)
                    .SingleOrDefault();

                if (assignment != null) {
                    return assignment.EmailXml;
                } else {
                    return null;
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first condition that applies ends the method. A
        /// missing row, a captured customer signature or a CSA date each cause a log entry instead
        /// of a delete. Otherwise status "N" deletes the row, status "I" removes the attachments
        /// and then the row, and any other status is logged.
        /// </summary>
        public void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier) {
            using(var da = this._dac.Open()) {
                var assignment = da.Query<Assignment>()
                    .Where(m => m.CSAServiceOrderIdentifier == csaserviceorderidentifier
                            && m.CSAAssignmentIdentifier == csaassignmentidentifier && m.CreatedLocally == false)
                    .SingleOrDefault();

                // Starts as an empty list and is replaced after the missing-row check, once an
                // assignment is known.
                IList<IAssignmentAttachment> attachments = new List<IAssignmentAttachment>();

                // Looked up once, before any branch, so every log entry below links to the same
                // tool.
                var dsmServiceTool = da.Query<ServiceTool>().SingleOrDefault(x => x.Name == "DSM");

                //need to check if assignment is null first (i.e. no activity to produce log)
                if (assignment == null) {
                    // Nothing matched, so there is nothing to delete. Only the log row is saved.
                    da.Save(new ActivityLog {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message =
                            $"CSA Assignment Delete was ignored because no assignment on client for Assignment ID: {csaassignmentidentifier}",
                        ServiceTool = dsmServiceTool
                    });
                    return;
                }

                // This call opens a second session of its own while this one is still open.
                attachments = this.GetAssignmentAttachmentsByAssignment(assignment.EntityId);

                // if customer_signature already exists for the assignment, ignore CSA Delete

                if (assignment?.CustomerSignature != null && assignment.CustomerSignature.Length > 0) {
                    // A non-empty signature blocks the delete whatever the status. An empty array
                    // is treated the same as null.
                    da.Save(new ActivityLog {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message =
                            $"CSA Assignment Delete was ignored because confirmation has customer signature captured for Assignment ID: {csaassignmentidentifier}",
                        ServiceTool = dsmServiceTool
                    });
                    return;
                }

                // if csa_date already exists for the assignment, ignore CSA Delete

                if (assignment != null)
                    if (assignment.CsaDate.HasValue) {
                        // Any CSA date value blocks the delete, whatever the status.
                        da.Save(new ActivityLog {
                            TimeStamp = DateTime.Now,
                            AreaOccurred = "AssignmentDownload",
                            Message =
                                $"CSA Assignment Delete was ignored because confirmation has CSA generated for Assignment ID: {csaassignmentidentifier}",
                            ServiceTool = dsmServiceTool
                        });
                        return;
                    }

                // Any exception raised while deleting is logged as an error before it propagates.
                try {
                    // Assignment status = New

                    if (assignment != null &&
                        assignment.AssignmentStatus.Code == "N") {
                        // A new assignment is deleted without removing its attachments first.
                        da.Delete(assignment);
                    }

                        // Assignment status = In Progress , and confirmation not started
                    else if (assignment != null &&
                             assignment.AssignmentStatus.Code == "I") {
                        // Confirmation not started
                        if (assignment.CustomerSignature == null || assignment.CustomerSignature.Length == 0) {
                            // if there is any attachment remove them first
                            if (attachments.Count > 0) attachments.ForEach(this.RemoveAssignmentAttachment);

                            // Each attachment was removed through RemoveAssignmentAttachment, each
                            // in its own session, before the assignment itself is deleted here.
                            da.Delete(assignment);
                        } else {
                            da.Save(new ActivityLog {
                                TimeStamp = DateTime.Now,
                                AreaOccurred = "AssignmentDownload",
                                Message =
                                    $"CSA Assignment Delete was ignored for Assignment ID: {csaassignmentidentifier}",
                                ServiceTool = dsmServiceTool
                            });
                        }
                    } else {
                        // Any status other than "N" or "I" keeps the assignment and only logs the
                        // request.
                        da.Save(new ActivityLog {
                            TimeStamp = DateTime.Now,
                            AreaOccurred = "AssignmentDownload",
                            Message =
                                $"CSA Assignment Delete was ignored for Assignment ID: {csaassignmentidentifier}",
                            ServiceTool = dsmServiceTool
                        });
                    }
                } catch {
                    // The entry is marked with IsError, unlike the other log entries in this
                    // method, which only record a skipped delete.
                    da.Save(new ActivityLog {
                        TimeStamp = DateTime.Now,
                        AreaOccurred = "AssignmentDownload",
                        Message =
                            $"CSA Assignment Delete was ignored because a error was encountered while updating assignment for Assignment ID: {csaassignmentidentifier}",
                        ServiceTool = dsmServiceTool,
                        IsError = true
                    });
                    // A bare throw rethrows the original exception with its stack trace, so the
                    // caller still sees the failure after it has been logged.
                    throw;
                }
            }
        }



    }
}
