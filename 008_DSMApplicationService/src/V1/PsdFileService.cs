/*
 * Exposes three PSD file queries as a WCF service by forwarding each call to the server-side
 * IPsdFileService implementation resolved from the service locator. Each method logs any exception
 * under its own name and rethrows it, so callers still receive the original failure.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Castle.Core.Logging;
using DSMApplication.Service.V1.Contract;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using Microsoft.Practices.ServiceLocation;
using VALTEMEXServiceContracts = VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMApplication.Service.V1
{
   /// <summary>
   /// WCF activation fails for this service unless the host enables ASP.NET compatibility mode.
   /// </summary>
   [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
   public class PsdFileService : IPsdFileService
   {
      /// <summary>
      /// Resolved once when the type initializes, so the service locator must be configured before
      /// this class is first used.
      /// </summary>
      private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

      public Psd_File GetLatestPsdFile(string deviceKey, byte dataTypeId, byte contextId)
      {
         try
         {
            // The implementation is looked up again on every call rather than cached.
            return ServiceLocator.Current.GetInstance<VALTEMEXServiceContracts.IPsdFileService>()
               .GetLatestPsdFile(deviceKey, dataTypeId, contextId);

         }
         catch (Exception e)
         {
            Logger.Error("Error while calling GetLatestPsdFile", e);
            // A bare throw keeps the original stack trace.
            throw;
         }
      }

      public Dictionary<byte, string> GetDataTypeIds()
      {
         try
         {
            return ServiceLocator.Current.GetInstance<VALTEMEXServiceContracts.IPsdFileService>()
               .GetDataTypeIds();
         }
         catch (Exception e)
         {
            Logger.Error("Error while calling GetDataTypeIds", e);
            throw;
         }
      }

      public Dictionary<byte, string> GetContextIds()
      {
         try
         {
            return ServiceLocator.Current.GetInstance<VALTEMEXServiceContracts.IPsdFileService>().GetContextIds();
         }
         catch (Exception e)
         {
            Logger.Error("Error while calling GetContextIds", e);
            throw;
         }
      }
   }
}
