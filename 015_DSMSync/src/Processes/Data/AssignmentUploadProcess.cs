/*
 * Uploads assignments that have status code "C". For each one, it sets the header status in the
 * serialized XML to "C", sends the assignment and its attachment files to the remote services,
 * then changes the local status to code "U" and saves it. Start sets up the service clients and
 * the checksum service that Send relies on, so Send must only run from Start. A failure on one
 * assignment is reported as non-fatal and the loop moves on; a failure outside the loop is
 * reported as fatal and rethrown. Event handlers are cleaned up however Start exits.
 */
namespace DSMSync.Processes.Data
{
  internal class AssignmentUploadProcess : DataProcessBase
  {
    /// <summary>
    /// Set at the start of each run in Start and read by Send to check attachment files.
    /// </summary>
    private BELDAVIK.EVNOVIK.Features.CheckSum.IChecksumService _checkSumService;

    public AssignmentUploadProcess()
      : base(DSMApplication.Service.Utilities.ServiceLifeStyle.NoCache)
    {
    }

    public override string MessageKey
    {
      get
      {
        return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOAD");
      }
    }

    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.AssignmentUpload;
      }
    }

    protected override System.Collections.Generic.IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        return new System.Collections.Generic.List<ProcessTypes>
        {
          ProcessTypes.AssignmentDownload
        };
      }
    }
    #region Methods
    public override void Start(int count)
    {
      // Returns before the try block, so nothing is fetched or sent when count is zero.
      if (count == 0)
      {
        this.OnCompleted(
          BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_NO") + " " +
          BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + "s " +
          BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
        return;
      }
      this.OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + "(s)");
      var assignmentService = InitializeServiceClient<VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IAssignmentDocumentService>();
      var inFieldAutomationService = InitializeServiceClient<VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService>();
      _checkSumService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BELDAVIK.EVNOVIK.Features.CheckSum.IChecksumService>();
      try
      {
        var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentProcess>();
        // Which assignments are processed comes from this query; count is used only as the
        // progress total.
        var result = proxy.Call(x => x.GetAssignmentsByAssignmentStatusCode("C"));
        var currentNumber = 0;
        foreach (var item in result)
        {
          // When the connection drops, the remaining assignments are skipped, but the run still
          // ends with the completion message below.
          if (DSMApplication.Service.Utilities.ServiceAccess.ConnectionLost)
          {
            break;
          }
          var itemToUpdate = item;
          try
          {
            // update the status to reflect the status being done in EVNOVIK so the csa gets the right status code
            var csa = VALTEMEX.Core.ServiceAssignmentSerialization.CSA.Deserialize(itemToUpdate.CSAXml);
            csa.assignment_header.status = "C";
            itemToUpdate.CSAXml = csa.Serialize();

            // Send runs before the status change. If it throws, the assignment stays "C" in the
            // store and is picked up again on the next run; the edited XML is saved only together
            // with the status change.
            currentNumber = Send(currentNumber, count, itemToUpdate, assignmentService, inFieldAutomationService);

            // A new status-process proxy is created for each assignment to look up code "U".
            itemToUpdate.AssignmentStatus = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentStatusProcess>().Call(x => x.GetAssignmentStatusByCode("U"));
            proxy.Call(x => x.AddUpdateAssignment(itemToUpdate));
          }
          catch (System.Exception exc)
          {
            // The fatal flag is false, so the loop goes on to the next assignment.
            this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + " - " + itemToUpdate.CSAAssignmentIdentifier + " " + itemToUpdate.CSAServiceOrderIdentifier, exc, false);
          }
        }

        // Reports the number of assignments fetched, which includes any that failed above.
        OnCompleted(result.Count.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") +
          "(s) " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED"), false);
      }
      catch (System.Exception exc)
      {
        this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + "s", exc, true);
        throw;
      }
      finally
      {
        // Also runs when the outer catch rethrows.
        CleanupEventHandlers();
      }
    }

    private int Send(
      int current,
      int totalCount,
      VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAssignment itemToSend,
      VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IAssignmentDocumentService service,
      VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IInFieldAutomationService inFieldAutomationService)
    {
      // call the service for assignment
      inFieldAutomationService.SendAssignment(DSMUtilities.Utilities.ConfigurationData.UserName, DSMSync.Processes.InFieldAutomation.Translations.AssignmentTranslations.ToServiceEntity(itemToSend));
      // send attachments
      var attachments = DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IAssignmentProcess>()
                                              .Call(x => x.GetAssignmentAttachmentsByAssignment(itemToSend.EntityId));


      // The logger is resolved once per assignment and shared by all of its attachments.
      var logger = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();

      // Attachments are read from the local store by the assignment's EntityId, after the
      // assignment itself has been sent.
      foreach (var attachment in attachments)
      {
        // Each file is opened read-only and closed after its document is sent, so the upload has
        // to read the stream inside this block.
        using (System.IO.Stream stream = new System.IO.FileStream(attachment.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
          // The checksum is computed from the file path, separately from the open stream.
          string fileCheckSum = _checkSumService.GetFileCheckSum(attachment.FilePath);
          logger.Info($"File: {attachment.Name}; File DB-Checksum: {attachment.CheckSumValue}; CheckSum from disc: {fileCheckSum}");
          //Validate stream length and checksum
          if (!string.IsNullOrWhiteSpace(attachment.CheckSumValue) && (fileCheckSum != attachment.CheckSumValue || stream.Length == 0))
          {
            // Validation applies only when a checksum is stored; with a blank stored checksum,
            // neither the checksum nor a zero length is checked.
            var msg =
              $"Current checksum: {fileCheckSum} does not match saved in the DB: {attachment.CheckSumValue} for file: {attachment.Name} for assignment: {attachment.Assignment?.CSAAssignmentIdentifier}";
            logger.Error(msg);
            // The fatal flag is false, and continue skips only this attachment; the assignment is
            // still counted as sent.
            OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT_SIGNATURES_ATTACHMENTS_INCORRECT_LENGTH"), null, false);
            continue;
          }
          
          // A null attachment type or code selects Attachment without calling IsCsaAttachment, so
          // its null check is never reached from here.
          var metadata = new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentDocumentMetadata()
          {
            AssignmentIdentifier = itemToSend.CSAAssignmentIdentifier,
            ServiceOrderIdentifier = itemToSend.CSAServiceOrderIdentifier,
            TechnicianUsername = DSMUtilities.Utilities.ConfigurationData.UserName,
            DocumentType = attachment?.AssignmentAttachmentType?.Code != null && IsCsaAttachment(attachment.AssignmentAttachmentType.Code)
                           ? VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentDocumentType.CsaPdf
                           : VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentDocumentType.Attachment,
            FileExtension = System.IO.Path.GetExtension(attachment.FilePath),
            FileName = attachment.SystemName,
            CheckSum = attachment.CheckSumValue,
            FileLength = stream.Length
          };
          // The document is sent with the stream open and FileLength taken from that stream.
          service.SendAssignmentDocument(new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.AssignmentDocumentMessage
          {
            DocumentStream = stream,
            Metadata = metadata
          });
        }
      }

      // Progress advances by one per assignment, however many attachments it has. For example,
      // current 2 becomes 3 and shows "3/5" when the total is 5.
      current++;
      OnProgress(current, totalCount, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ASSIGNMENT") + "(s)");
      return current;
    }

    /// <summary>
    /// Compares against four fixed codes, exactly and case-sensitively; any other code returns
    /// false, and null throws.
    /// </summary>
    private bool IsCsaAttachment(string AssignmentAttachmentTypeCode)
    {
      if (AssignmentAttachmentTypeCode == null)
      { 
        throw new System.ArgumentNullException(nameof(AssignmentAttachmentTypeCode)); 
      }

      if (AssignmentAttachmentTypeCode == "SCSA" ||
          AssignmentAttachmentTypeCode == "NCSA" ||
          AssignmentAttachmentTypeCode == "SCVR" ||
          AssignmentAttachmentTypeCode == "NCVR"
          )
      {
        return true;
      }

      return false;

    }
    
    #endregion
  }
}
