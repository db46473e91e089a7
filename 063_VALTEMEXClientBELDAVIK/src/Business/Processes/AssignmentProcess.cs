using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Assignment Process
    /// </summary>
    internal class AssignmentProcess : IAssignmentProcess
    {
        #region member variables

        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly string _salesOrgElement = "salesOrg";
        private readonly string _distChannelElement = "distributionChannel";
        private readonly string _divisionElement = "division";
        private readonly string _externalReferenceElement = "externalReference";
        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxyFactory">proxy factory</param>
        /// <param name="sessionProcess">session process</param>
        public AssignmentProcess(IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            this._proxyFactory = proxyFactory;
            this._sessionProcess = sessionProcess;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets all assignments with their attachments
        /// </summary>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAllAssignmentsWithAttachments()
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                // create service proxy
                IProxy<IAssignmentService> serviceProxy = this._proxyFactory.CreateProxy<IAssignmentService>();

                // The assignment list is materialized before the attachments are loaded, so each
                // assignment then makes one further service call on the same proxy.
                List<IAssignment> rtn = serviceProxy.Call(x => x.GetAllAssignments())
                    .Select(x => AssignmentTranslations.ToBusinessEntity(x)).ToList();

                // Attachments are loaded per assignment using its entity id, replacing whatever
                // Attachments held before.
                rtn.ForEach(x => x.Attachments = serviceProxy.Call(y => y.GetAssignmentAttachmentsByAssignment(new Identifier<Data.Contracts.Entities.IAssignment>(x.EntityId.Id)).Select(z => AssignmentAttachmentTranslations.ToBusinessEntity(z)).ToList()));
                return rtn;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Update Assignment Email based on Assignment
        /// </summary>
        /// <param name="assignmentid">assignment entity identifier</param>
        /// <param name="emailXml">email XML</param>
        /// <returns>process result</returns>
        public long UpdateAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid, string emailXml)
        {
            try
            {
                // open session
                this._sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.UpdateAssignmentEmailByAssignment(assignmentid.ToType<Data.Contracts.Entities.IAssignment>(), emailXml));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets Assignment Email based on Assignment
        /// </summary>
        /// <param name="assignmentid">assignment entity identifier</param>
        /// <returns>assignment email XML</returns>
        public string GetAssignmentEmailByAssignment(Identifier<IAssignment> assignmentid)
        {
            try
            {
                // open session
                this._sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.GetAssignmentEmailByAssignment(assignmentid.ToType<Data.Contracts.Entities.IAssignment>()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets assignments based on Assignment Identifier
        /// </summary>
        /// <param name="assignmentidentifier">assignment Identifier</param>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAssignmentsByAssignmentIdentifier(string assignmentidentifier)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentsByAssignmentIdentifier(assignmentidentifier))
                    .Select(x => AssignmentTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets list of assignments to sync
        /// </summary>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAssignmentsForContractSync()
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentsForContractSync()).Select(x => AssignmentTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets an assignment based on identifier
        /// </summary>
        /// <param name="id">identifier</param>
        /// <returns>assignment</returns>
        public IAssignment GetAssignment(Identifier<IAssignment> id)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.GetAssignment(id.ToType<Data.Contracts.Entities.IAssignment>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Adds or updates an assignment download
        /// </summary>
        /// <param name="contract">assignment contract</param>
        /// <returns>process result</returns>
        public long AddUpdateAssignmentDownload(AssignmentContract contract)
        {
            try
            {
                // open session
                this._sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.AddUpdateAssignmentDownload(contract));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }
        
        /// <summary>
        /// Gets list of assignments based on identifiers
        /// </summary>
        /// <param name="csaserviceorderidentifier">CSA service order identifier</param>
        /// <param name="csaassignmentidentifier">CSA assignment identifier</param>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(csaserviceorderidentifier, csaassignmentidentifier))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets list of assignments based on CSA service order identifier
        /// </summary>
        /// <param name="csaserviceorderidentifier">CSA service order identifier</param>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAssignmentsByCSAServiceOrderIdentifier(string csaserviceorderidentifier)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentsByCSAServiceOrderIdentifier(csaserviceorderidentifier))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets list of assignments based on status
        /// </summary>
        /// <param name="status">status</param>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetAssignmentsByAssignmentStatusCode(string status)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentsByAssignmentStatusCode(status))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Initializes an assignment
        /// </summary>
        /// <returns>initialized assignment</returns>
        public IAssignment InitializeAssignment()
        {
            return new Entities.Assignment();
        }

        /// <summary>
        /// Initializes an assignment attachment
        /// </summary>
        /// <returns>initialized assignment attachment</returns>
        public IAssignmentAttachment InitializeAssignmentAttachment()
        {
            return new AssignmentAttachment();
        }

        /// <summary>
        /// Adds or updates an assignment
        /// </summary>
        /// <param name="assignment">assignment to add or update</param>
        /// <returns>process result</returns>
        public long AddUpdateAssignment(IAssignment assignment)
        {
            try
            {
                // open session
                this._sessionProcess.OpenSession();

                // Validation runs after the session is opened, so an invalid assignment still goes
                // through the finally block and closes the session.
                ValidationResult validationResult = assignment.Validate();

                if (!validationResult.IsValid)
                {
                    throw new ValidationException(validationResult);
                }
                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.AddUpdateAssignment(assignment.ToDataEntity()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes an assignment if it is new (unconfirmed)
        /// </summary>
        /// <param name="csaserviceorderidentifier">CSA service order identifier</param>
        /// <param name="csaassignmentidentifier">CSA assignment identifier</param>
        public void DeleteAssignmentIfNew(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            // create proxy out of process
            IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

            // invoke proxy
            proxy.Call(x => x.DeleteAssignmentIfNew(csaserviceorderidentifier, csaassignmentidentifier));
        }

        /// <summary>
        /// Deletes a downloaded assignment
        /// </summary>
        /// <param name="csaserviceorderidentifier">CSA service order identifier</param>
        /// <param name="csaassignmentidentifier">CSA assignment identifier</param>
        public void DeleteDownloadedAssignment(string csaserviceorderidentifier, string csaassignmentidentifier)
        {
            // create proxy out of process
            IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

            // invoke proxy
            proxy.Call(x => x.DeleteDownloadedAssignment(csaserviceorderidentifier, csaassignmentidentifier));
        }

        /// <summary>
        /// Deletes an assignment
        /// </summary>
        /// <param name="assignment">assignment to delete</param>
        public void DeleteAssignment(IAssignment assignment)
        {
            try
            {
                // Local files and attachment records are removed before the assignment itself,
                // while its id can still be used to look up its attachments.
                this.DeleteServiceAssignmentQueueFiles(assignment);

                // open session
                this._sessionProcess.OpenSession();

                // create proxy out of process
                IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

                // invoke proxy
                proxy.Call(x => x.DeleteAssignment(assignment.ToDataEntity()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Matches an assignment with another assignment
        /// </summary>
        /// <param name="selectedAssignment">selected download assignment</param>
        /// <param name="unmatchedAssignment">queued unmatched assignment</param>
        public void MatchAssignment(IAssignment selectedAssignment, IAssignment unmatchedAssignment)
        {
            try
            {
                string selectedAssignmentXml;

                // check if assignment from offline queue includes csa xml, if so use data from offline queue as modifications/additions are probable
                if (!string.IsNullOrEmpty(unmatchedAssignment.CSAXml))
                {
                    // deserialize assignment from csa xml
                    CSA selectedAssignmentCSA = CSA.Deserialize(unmatchedAssignment.CSAXml);
                    // overwrite some values/tags
                    selectedAssignmentCSA.assignmentId = selectedAssignment.CSAAssignmentIdentifier;
                    selectedAssignmentCSA.orderId = selectedAssignment.CSAServiceOrderIdentifier;
                    // serialize new updated assignment into variable
                    selectedAssignment.CSAXml = selectedAssignmentCSA.Serialize();
                }
                else
                {
                    selectedAssignment.CSAXml = unmatchedAssignment.CSAXml;
                }

                selectedAssignmentXml = selectedAssignment.AssignmentXml;
                if (!string.IsNullOrWhiteSpace(selectedAssignmentXml) && !string.IsNullOrWhiteSpace(selectedAssignment.CSAXml))
                {
                    XDocument selectedAssignmentXDoc = XDocument.Parse(selectedAssignmentXml);

                    string salesOrgValue = selectedAssignmentXDoc?.Descendants(_salesOrgElement)?.FirstOrDefault()?.Value;
                    string disChannelValue = selectedAssignmentXDoc?.Descendants(_distChannelElement)?.FirstOrDefault()?.Value;
                    string divisionValue = selectedAssignmentXDoc?.Descendants(_divisionElement)?.FirstOrDefault()?.Value;
                    string referenceValue = selectedAssignmentXDoc?.Descendants(_externalReferenceElement)?.FirstOrDefault()?.Value;

                    // The CSA XML is parsed here only when both it and the download's AssignmentXml
                    // have content.
                    XDocument xdoc = XDocument.Parse(selectedAssignment.CSAXml);

                    // update salesorg, disChannel, division and external reference elements
                    this.UpdateCSAAttributes(_salesOrgElement, salesOrgValue, xdoc);
                    this.UpdateCSAAttributes(_distChannelElement, disChannelValue, xdoc);
                    this.UpdateCSAAttributes(_divisionElement, divisionValue, xdoc);
                    this.UpdateCSAAttributes(_externalReferenceElement, referenceValue, xdoc);

                    selectedAssignment.CSAXml = xdoc.ToString();
                }

                // Update assignment attributes
                selectedAssignment.CoverPage = unmatchedAssignment.CoverPage;
                selectedAssignment.EmailXml = unmatchedAssignment.EmailXml;

                selectedAssignment.TechnicianSignature = unmatchedAssignment.TechnicianSignature;
                selectedAssignment.CustomerSignature = unmatchedAssignment.CustomerSignature;
                selectedAssignment.CsaDate = unmatchedAssignment.CsaDate;
                
                // open session                
                this._sessionProcess.OpenSession();

                // move all downloaded/online attachments to new assignment
                this.MoveAssignmentAttachments(selectedAssignment, unmatchedAssignment);

                // move all downloaded/online orders to new assignment
                this.MoveAssignmentOrders(selectedAssignment, unmatchedAssignment);

                // move all downloaded/online contact changes to new assignment
                this.MoveContactChange(selectedAssignment, unmatchedAssignment);

                // create proxy out of process
                IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

                // add or update the selected download assignment
                proxy.Call(x => x.AddUpdateAssignment(selectedAssignment.ToDataEntity()));

                // delete the unmatched assignment entity
                proxy.Call(x => x.DeleteAssignment(unmatchedAssignment.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Updates csa attributes on parent element
        /// </summary>
        /// <param name="elementName">child element name</param>
        /// <param name="elementVal">child element value</param>
        /// <param name="xdoc">xdocument being passed</param>
        private void UpdateCSAAttributes(string elementName, string elementVal, XDocument xdoc)
        {
            if (!string.IsNullOrWhiteSpace(elementVal))
            {
                // Only the first matching element anywhere in the document is updated; later
                // elements with the same name keep their values.
                XElement element = xdoc?.Descendants(elementName)?.FirstOrDefault();
                if (element != null)
                {
                    element.Value = elementVal;
                }
            }
        }

        /// <summary>
        /// Moves an assignment to another for contact changes
        /// </summary>
        /// <param name="selectedAssignment">selected assignment</param>
        /// <param name="unmatchedAssignment">unmatched assignment</param>
        private void MoveContactChange(IAssignment selectedAssignment, IAssignment unmatchedAssignment)
        {
            // create proxy out of process
            IProxy<IContactChangeService> proxy = this._proxyFactory.CreateProxy<IContactChangeService>();

            // add the contact change
            Data.Contracts.Entities.IContactChange contactChange = proxy.Call(x => x.GetContactChangeForAssignment(unmatchedAssignment.CSAAssignmentIdentifier));
            // Nothing is moved when the unmatched assignment has no contact change; the record is
            // re-pointed to the selected assignment number and flagged as matched.
            if (contactChange != null)
            {
                contactChange.AssignmentNumber = selectedAssignment.CSAAssignmentIdentifier;
                contactChange.IsMatched = true;

                // add contact change to new assignment
                proxy.Call(x => x.AddUpdateContactChangeDownload(contactChange));
            }
        }

        /// <summary>
        /// Moves an assignment to another for orders
        /// </summary>
        /// <param name="selectedAssignment">selected assignment</param>
        /// <param name="unmatchedAssignment">unmatched assignment</param>
        private void MoveAssignmentOrders(IAssignment selectedAssignment, IAssignment unmatchedAssignment)
        {
            // create proxy out of process
            IProxy<ISparePartsOrderService> proxy = this._proxyFactory.CreateProxy<ISparePartsOrderService>();

            // add the spare part orders
            IList<Data.Contracts.Entities.ISparePartsOrder> unmatchedOrders = proxy.Call(x => x.GetSparePartOrdersForAssignment(unmatchedAssignment.CSAAssignmentIdentifier));
            foreach (Data.Contracts.Entities.ISparePartsOrder order in unmatchedOrders)
            {
                // The old id is kept so part order ids built as prefixes from it can be rebased.
                // For example, with old id "A1" and new id "B2", "A1-07" becomes "B2-07"; ids not
                // starting with "A1" are left unchanged.
                string oldAssignmentid = order.AssigmentId;
                order.AssigmentId = selectedAssignment.CSAAssignmentIdentifier;
                order.IsMatched = true;

                if (order.SpareParts != null)
                {
                    foreach (Data.Contracts.Entities.ISparePartOrderDetail partOrder in order.SpareParts)
                    {
                        if (partOrder.PartOrderId.StartsWith(oldAssignmentid))
                        {
                            partOrder.PartOrderId = order.AssigmentId + partOrder.PartOrderId.Substring(oldAssignmentid.Length);
                        }
                    }
                }
                // add order to new assignment
                proxy.Call(x => x.AddUpdateSparePartsOrder(order));
            }
        }

        /// <summary>
        /// Moves an assignment to another for attachments
        /// </summary>
        /// <param name="newAssignment">new assignment</param>
        /// <param name="oldAssignment">old assignment</param>
        private void MoveAssignmentAttachments(IAssignment newAssignment, IAssignment oldAssignment)
        {
            // create proxy out of process
            IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

            // add the attachments
            IList<IAssignmentAttachment> attachments = this.GetAssignmentAttachmentsByAssignment(oldAssignment.EntityId);
            // The queued email XML is read once, and its file entries are updated in place while
            // the attachments are renamed, so the email keeps pointing at the renamed files.
            CSAeMailRequest oldEmailXML = null;
            if (oldAssignment.EmailXml != null)
            {
                oldEmailXML = CSAeMailRequest.Deserialize(oldAssignment.EmailXml);
            }

            foreach (IAssignmentAttachment assignmentAttachment in attachments)
            {
                CSAeMailRequestFile file = null;
                if (oldEmailXML != null)
                {
                    // An email file entry is tied to an attachment only when both its system name
                    // and its name match exactly, compared before the rename below.
                    file = oldEmailXML.FilesToAttach.FirstOrDefault(x => x.SystemName.Equals(assignmentAttachment.SystemName)
                    && x.name.Equals(assignmentAttachment.Name));
                }

                // Update attachment record's Assignment ID from old assignment to new
                assignmentAttachment.Assignment = newAssignment;
                // The segment "_", ten characters, "-", three or four characters, "_" inside the
                // system name is replaced with "_" + the new CSA assignment identifier + "_".
                // Names without such a segment keep their system name.
                assignmentAttachment.SystemName = Regex.Replace(assignmentAttachment.SystemName, "_(.){10}-(.){3,4}_", "_" + newAssignment.CSAAssignmentIdentifier + "_");
                if (file != null)
                {
                    file.SystemName = assignmentAttachment.SystemName;
                }

                // Attachments whose type code contains "CSA" or "CVR" take the renamed system name
                // as their display name as well; other attachments keep their own name.
                if (assignmentAttachment.AssignmentAttachmentType.Code.Contains("CSA") ||
                    assignmentAttachment.AssignmentAttachmentType.Code.Contains("CVR"))
                {
                    assignmentAttachment.Name = assignmentAttachment.SystemName;
                    if (file != null)
                    {
                        file.name = assignmentAttachment.Name;
                    }


                }

                // The email XML is serialized again on every pass, so the final value reflects
                // every renamed file. When there are no attachments, newAssignment.EmailXml is not
                // touched here.
                if (oldEmailXML != null)
                {
                    // Set new assignment email xml with updated info
                    newAssignment.EmailXml = oldEmailXML.Serialize();
                }

                // add attachment to new assignment
                proxy.Call(x => x.AddAssignmentAttachment(assignmentAttachment.ToDataEntity()));
            }
        }

        /// <summary>
        /// Deletes a collection of assignments
        /// </summary>
        /// <param name="assignments">list of assignments</param>
        public void DeleteAssignments(IList<IAssignment> assignments)
        {
            try
            {
                // remove associated files
                foreach (IAssignment assignment in assignments)
                {
                    this.DeleteServiceAssignmentQueueFiles(assignment);
                }

                // open session
                this._sessionProcess.OpenSession();

                // create proxy out of process
                IProxy<IAssignmentService> proxy = this._proxyFactory.CreateProxy<IAssignmentService>();

                // invoke proxy
                proxy.Call(x => x.DeleteAssignments(assignments.Select(y => y.ToDataEntity()).ToList()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the service assignment queue files
        /// </summary>
        /// <param name="assignment">the assignment</param>
        private void DeleteServiceAssignmentQueueFiles(IAssignment assignment)
        {
            // remove attachments
            IList<IAssignmentAttachment> assignmentAttachments = this.GetAssignmentAttachmentsByAssignment(assignment.EntityId);
            this.RemoveAssignmentAttachments(assignmentAttachments);
        }

        /// <summary>
        /// Gets old assignment queues
        /// </summary>
        /// <param name="days">number of days</param>
        /// <returns>list of assignments</returns>
        public IList<IAssignment> GetOldAssignmentQueues(int days)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetOldAssignmentQueues(days)).Select(y => y.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Adds an assignment attachment
        /// </summary>
        /// <param name="attachment">attachment</param>
        /// <returns>process result</returns>
        public long AddAssignmentAttachment(IAssignmentAttachment attachment)
        {
            try
            {
                this._sessionProcess.OpenSession();
                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.AddAssignmentAttachment(attachment.ToDataEntity()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes an assignment attachment
        /// </summary>
        /// <param name="attachment">attachment</param>
        public void RemoveAssignmentAttachment(IAssignmentAttachment attachment)
        {
            try
            {
                // delete file if it exists
                if (File.Exists(attachment.FilePath))
                {
                    File.Delete(attachment.FilePath);
                }

                this._sessionProcess.OpenSession();
                this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.RemoveAssignmentAttachment(attachment.ToDataEntity()));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes assignment attachments
        /// </summary>
        /// <param name="assignmentAttachments">list of assignment attachments</param>
        public void RemoveAssignmentAttachments(IList<IAssignmentAttachment> assignmentAttachments)
        {
            try
            {
                this._sessionProcess.OpenSession();
                // One session covers the whole loop, and a new proxy is created for every
                // attachment.
                foreach (IAssignmentAttachment attachment in assignmentAttachments)
                {
                    // delete file if it exists
                    if (File.Exists(attachment.FilePath))
                    {
                        File.Delete(attachment.FilePath);
                    }
                    this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.RemoveAssignmentAttachment(attachment.ToDataEntity()));
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets assignment attachments
        /// </summary>
        /// <param name="assignmentid">assignment id</param>
        /// <returns>list of assignment attachments</returns>
        public IList<IAssignmentAttachment> GetAssignmentAttachmentsByAssignment(Identifier<IAssignment> assignmentid)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x =>
                    x.GetAssignmentAttachmentsByAssignment(assignmentid.ToType<Data.Contracts.Entities.IAssignment>()))
                    .Select(y => y.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the number of assignment attachments
        /// </summary>
        /// <param name="assignmentid">assignment id</param>
        /// <returns>count</returns>
        public int GetAssignmentAttachmentsCountByAssignment(Identifier<IAssignment> assignmentid)
        {
            try
            {
                // open session
                _sessionProcess.OpenSession();

                return this._proxyFactory.CreateProxy<IAssignmentService>().Call(x => x.GetAssignmentAttachmentsCountByAssignment(assignmentid.ToType<Data.Contracts.Entities.IAssignment>()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        #endregion
    }
}
