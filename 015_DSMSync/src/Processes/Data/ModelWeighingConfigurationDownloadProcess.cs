/*
 * Downloads model weighing configurations from the server into the local store, together with
 * their linearity, eccentricity, sensitivity, temperature tolerance, repeatability and
 * temperature-step settings, as one step of the sync run. Start first asks whether a bulk load is
 * allowed. If so, it fetches everything at once, writes seven Unicode CSV files and hands their
 * paths to the local bulk loader inside a transaction, falling back to paged download if any part
 * of that fails. The paged path calls Get repeatedly, and SaveModelWeighingConfigurations saves
 * each page in its own transaction and records the last sequence number, so a later run resumes
 * after it. Progress, completion and errors are reported through the base class's OnStarted,
 * OnProgress, OnCompleted and OnError.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DataContracts = VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Sync step that declares through ProcessDependencies that it runs after the model download,
    /// instrument type download and data deletion steps.
    /// </summary>
    internal class ModelWeighingConfigurationDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Used only to record why a bulk load was abandoned and any failure while rolling that
        /// attempt back.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// ServiceLifeStyle.Reuse is handed to the base class; the logger is kept for the bulk-load
        /// fallback path.
        /// </summary>
        public ModelWeighingConfigurationDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Display label made of two translated texts joined by a space: the configuration word
        /// followed by the download word.
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Identifies this step; other steps can name this value in their own dependency lists, the
        /// same way this class lists its dependencies.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ModelWeighingConfigurationDownload; }
        }

        /// <summary>
        /// A new list is built on every read, so a caller that mutates the returned list cannot
        /// change the declared dependencies.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.ModelDownload, ProcessTypes.InstrumentTypeDownload, ProcessTypes.DeleteData }; }
        }

        /// <summary>
        /// count is the number of configurations the server says are available. It drives the
        /// messages and the progress total, but the paged loop stops on a short page rather than on
        /// reaching count.
        /// </summary>
        public override void Start(int count)
        {
            // With zero available, the step completes at once with a "none available" message and
            // the false flag, without creating a service client or opening a transaction.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            // The expected count is announced before any server call, so listeners see the step
            // start even if the bulk-load check then fails.
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "(s)");

            // One service client is shared by both paths, so a failed bulk attempt reuses it for
            // the paged fallback.
            IModelWeighingConfigurationService service = InitializeServiceClient<IModelWeighingConfigurationService>();

            try
            {
                // The local tracking process decides whether bulk insert is permitted for this
                // data type, given its dependency on Model; the answer chooses between the bulk
                // path and paged download.
                bool isDataLoadedThroughBulkLoadInsert =
                    Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("ModelWeighingConfiguration", new List<string> { "Model" }));

                if (isDataLoadedThroughBulkLoadInsert)
                {
                    // The transaction wraps the whole bulk load, so a failure part-way can be
                    // undone by the rollback in the catch below.
                    IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();

                    try
                    {
                        transactionProxy.Call(x => x.BeginTransaction());

                        // Writes the CSV files, runs the bulk loader and deletes the files, all
                        // before the commit; any exception from it lands in the catch below.
                        GetBulkModelWeighingConfigurations(service);

                        transactionProxy.Call(x => x.Commit());
                        // The reported number is the count passed in, not a count of rows actually
                        // loaded.
                        OnCompleted(count + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the bulk path, including one in Commit or OnCompleted, is
                        // logged and answered by a full paged download instead of reaching the
                        // caller directly.
                        logger.Error("Error bulk loading model configs.  Now downloading in batch.", ex);

                        // A failed rollback is logged and swallowed, so the paged fallback still
                        // runs.
                        try
                        {
                            transactionProxy.Call(x => x.Rollback());
                        }
                        catch (Exception ex2)
                        {
                            logger.Error("Error rolling back transaction", ex2);
                        }

                        // The fallback reads the stored sequence number afresh, so it resumes from
                        // whatever the tracking record holds after the rollback.
                        GetBatchModelWeighingConfigurations(count, service);
                    }
                }
                else
                {
                    // Bulk load is not permitted, so the data is downloaded page by page from the
                    // last stored sequence number.
                    GetBatchModelWeighingConfigurations(count, service);
                }
            }
            catch (Exception ex)
            {
                // Errors from the bulk-load check or from the paged path are reported with the
                // true flag, then rethrown with their original stack trace, so the caller sees the
                // failure too.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches one page of up to numberToGet configurations, saves it, moves sequenceNumber to
        /// the page's highest value and reports progress. current is passed by value, so the total
        /// shown in the progress message is current plus this page; the caller keeps its own total
        /// from the returned page size. Returns the number of items received, which is zero for an
        /// empty page.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref int sequenceNumber, IModelWeighingConfigurationService service)
        {
            // The page is requested with the current resume point and page size; what the server
            // returns decides everything below.
            IList<DataContracts.ModelWeighingConfiguration> data = service.GetBatchModelWeighingConfigurationData(sequenceNumber, numberToGet);

            if (data.Any())
            {
                SaveModelWeighingConfigurations(data);
                // The maximum is used rather than the last item, so the next request starts from
                // the highest sequence number even if the page arrives unordered. For example, a
                // page with 41, 45 and 43 sets sequenceNumber to 45.
                sequenceNumber = (int)data.Max(x => x.SequenceNumber);
                current += data.Count;

                // For example, with current at 200 and a 100-item page out of 450, the message
                // shows 300/450.
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "(s)");
            }

            // A return of zero tells the caller the server had nothing more to send.
            return data.Count;
        }

        /// <summary>
        /// Pulls pages of BatchDownloadSize until the server returns a short or empty page, count
        /// is zero, or the connection is reported lost. It then reports either the connection loss
        /// or completion with the number of items actually received.
        /// </summary>
        private void GetBatchModelWeighingConfigurations(int count, IModelWeighingConfigurationService service)
        {
            int current = 0;
            // Starts at 1 so that the loop condition allows the first page to be requested.
            int downloaded = 1;
            int numberToGet = BatchDownloadSize;

            // The resume point is the sequence number of the first tracking record for this data
            // type, or 0 when none exists, so a first sync asks for everything from the start.
            int sequenceNumber = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ModelWeighingConfiguration", null))
                                .FirstOrDefault()?.SequenceNumber ?? 0;

            // ConnectionLost is checked before each page, so a drop ends the loop between pages
            // rather than inside one.
            while (downloaded > 0 && count > 0 && !ServiceAccess.ConnectionLost)
            {
                downloaded = Get(current, count, numberToGet, ref sequenceNumber, service);
                current += downloaded;

                // A short page means the server has no more data, and stopping here avoids one
                // more call that would return nothing. For example, with a batch size of 100,
                // pages of 100, 100 and 37 end the loop after the third call with current at 237.
                if (downloaded < numberToGet)
                {
                    break;
                }
            }

            // Connection loss takes priority: the error is reported even though every page
            // received so far has already been committed.
            if (ServiceAccess.ConnectionLost)
            {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
            }
            else
            {
                // Reports current, the rows actually received, which can differ from the count
                // given to Start.
                OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_MODELWEIGHINGCONFIGURATION") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
            }
        }

        /// <summary>
        /// Fetches all configurations and their child data as seven text blocks, writes each block
        /// to its own CSV file, and asks the local process to bulk load those files together with
        /// the server's sequence number. The finally block deletes the files whether the load
        /// succeeds or throws, while exceptions still propagate to Start, which falls back to paged
        /// download. The caller owns the transaction around this call.
        /// </summary>
        private void GetBulkModelWeighingConfigurations(IModelWeighingConfigurationService service)
        {
            try
            {
                DataContracts.ModelWeighingConfigurationBulkLoadData data = service.GetBulkModelWeighingConfigurations();

                // The false argument overwrites any file left by an earlier run, and
                // Encoding.Unicode makes the loader receive UTF-16 text with a byte-order mark.
                using (var modelWeighingConfigurationsWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\ModelWeighingConfigurations.csv", false, Encoding.Unicode))
                {
                    modelWeighingConfigurationsWriter.Write(data.ModelWeighingConfigurationData);
                    modelWeighingConfigurationsWriter.Flush();
                }

                // Each child set goes to its own file, and every path written here must be the
                // same as the matching path passed to the bulk loader below, in the same order.
                using (var eccentricitiesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\Eccentricities.csv", false, Encoding.Unicode))
                {
                    eccentricitiesWriter.Write(data.EccentricityData);
                    eccentricitiesWriter.Flush();
                }

                using (var sensitivitiesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\Sensitivities.csv", false, Encoding.Unicode))
                {
                    sensitivitiesWriter.Write(data.SensitivityData);
                    sensitivitiesWriter.Flush();
                }

                using (var repeatabilitiesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\Repeatibilities.csv", false, Encoding.Unicode))
                {
                    repeatabilitiesWriter.Write(data.RepeatabilityData);
                    repeatabilitiesWriter.Flush();
                }

                using (var temperaturesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\Temperatures.csv", false, Encoding.Unicode))
                {
                    temperaturesWriter.Write(data.TemperatureData);
                    temperaturesWriter.Flush();
                }

                using (var linearitiesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\Linearities.csv", false, Encoding.Unicode))
                {
                    linearitiesWriter.Write(data.LinearityData);
                    linearitiesWriter.Flush();
                }

                using (var temperatureTolerancesWriter = new StreamWriter(@"C:\DSM\BulkLoadFiles\TemperatureTolerances.csv", false, Encoding.Unicode))
                {
                    temperatureTolerancesWriter.Write(data.TemperatureToleranceData);
                    temperatureTolerancesWriter.Flush();
                }

                // The loader receives paths rather than data, so all seven files must exist at
                // this point. The sequence number passed along comes from the bulk payload, not
                // from the local tracking record.
                Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>()
                   .Call(x => x.BulkLoadModelWeighingConfigurationsFromFile(
                        @"C:\DSM\BulkLoadFiles\ModelWeighingConfigurations.csv",
                        @"C:\DSM\BulkLoadFiles\Eccentricities.csv",
                        @"C:\DSM\BulkLoadFiles\Sensitivities.csv",
                        @"C:\DSM\BulkLoadFiles\Repeatibilities.csv",
                        @"C:\DSM\BulkLoadFiles\Temperatures.csv",
                        @"C:\DSM\BulkLoadFiles\Linearities.csv",
                        @"C:\DSM\BulkLoadFiles\TemperatureTolerances.csv",
                        data.SequenceNumber));
            }
            finally
            {
                // File.Delete does nothing when a file is absent, so cleanup still proceeds after
                // a failure that happened before all files were written. An exception thrown here,
                // for example when the directory is missing, replaces any exception from the try
                // block.
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\ModelWeighingConfigurations.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Eccentricities.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Sensitivities.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Repeatibilities.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Temperatures.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Linearities.csv");
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\TemperatureTolerances.csv");
            }
        }

        /// <summary>
        /// Saves one page inside a single transaction. For each server configuration it adds or
        /// updates the configuration, then syncs each child setting: it updates the existing local
        /// row, creates one through the Initialize call, or deletes the local row when the server
        /// sends none. After the loop it stores the last item's sequence number in the tracking
        /// record and commits; any exception rolls back the whole page and is rethrown to Get.
        /// </summary>
        private void SaveModelWeighingConfigurations(IEnumerable<DataContracts.ModelWeighingConfiguration> modelWeighingConfigurations)
        {
            // All proxies are created once per page and reused for every item in it.
            IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();

            IProxy<IModelWeighingConfigurationProcess> modelWeighingConfigurationProxy = Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateTrackingProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            IProxy<ILinearityProcess> linearityProxy = Proxy.Current.Factory.CreateProxy<ILinearityProcess>();
            IProxy<IEccentricityProcess> eccentricityProxy = Proxy.Current.Factory.CreateProxy<IEccentricityProcess>();
            IProxy<IRepeatabilityProcess> repeatabilityProxy = Proxy.Current.Factory.CreateProxy<IRepeatabilityProcess>();
            IProxy<ISensitivityProcess> sensitivityProxy = Proxy.Current.Factory.CreateProxy<ISensitivityProcess>();
            IProxy<ITemperatureToleranceProcess> temperatureToleranceProxy = Proxy.Current.Factory.CreateProxy<ITemperatureToleranceProcess>();
            IProxy<ITemperatureProcess> temperatureProxy = Proxy.Current.Factory.CreateProxy<ITemperatureProcess>();
            IProxy<IPlatterShapeProcess> platterShapeProxy = Proxy.Current.Factory.CreateProxy<IPlatterShapeProcess>();
            IProxy<ITemperatureUnitOfMeasureProcess> temperatureUnitOfMeasureProxy = Proxy.Current.Factory.CreateProxy<ITemperatureUnitOfMeasureProcess>();
            IProxy<ISensitivityDriftUnitOfMeasureProcess> sensitivityDriftUnitOfMeasureProxy = Proxy.Current.Factory.CreateProxy<ISensitivityDriftUnitOfMeasureProcess>();

            try
            {
                // For an empty sequence, sequenceNumber would stay 0 and that 0 would be written
                // to the tracking record; Get only calls this method with a non-empty page.
                IDataUpdateTracking lastSequenceUpdate = null;
                int sequenceNumber = 0;
                transactionProxy.Call(x => x.BeginTransaction());

                foreach (DataContracts.ModelWeighingConfiguration modelWeighingConfiguration in modelWeighingConfigurations)
                {
                    // ServerId.Value throws when the server sends no id, which rolls back the
                    // whole page.
                    var clientModelWeighingConfiguration = new ModelWeighingConfigurationContract(
                        modelWeighingConfiguration.ServerId.Value,
                        modelWeighingConfiguration.ModelId,
                        modelWeighingConfiguration.Name,
                        modelWeighingConfiguration.Capacity1,
                        modelWeighingConfiguration.Capacity2,
                        modelWeighingConfiguration.Capacity3,
                        modelWeighingConfiguration.Capacity4,
                        modelWeighingConfiguration.D1,
                        modelWeighingConfiguration.D2,
                        modelWeighingConfiguration.D3,
                        modelWeighingConfiguration.D4,
                        modelWeighingConfiguration.E1,
                        modelWeighingConfiguration.E2,
                        modelWeighingConfiguration.E3,
                        modelWeighingConfiguration.E4,
                        modelWeighingConfiguration.RangeType,
                        modelWeighingConfiguration.Class,
                        modelWeighingConfiguration.UnitOfMeasure,
                        modelWeighingConfiguration.InstrumentType,
                        modelWeighingConfiguration.Ranges,
                        modelWeighingConfiguration.WeighingPanTechnology,
                        false);

                    // The returned id is used to re-read the stored configuration, so the child
                    // settings below link to the persisted entity and its EntityId.
                    var configId = modelWeighingConfigurationProxy.Call(x => x.AddUpdateModelWeighingConfigurationDownload(clientModelWeighingConfiguration));
                    IModelWeighingConfiguration config = modelWeighingConfigurationProxy.Call(x => x.GetModelWeighingConfiguration(new VALTEMEX.Core.Identifier<IModelWeighingConfiguration>(configId)));

                    // If the server sends a linearity, the local one for this configuration is
                    // updated, or a new one is initialized if none exists, and every field is
                    // copied and saved. If not, any local linearity is deleted so the client
                    // matches the server. Eccentricity, sensitivity, temperature tolerance and
                    // repeatability follow the same pattern below.
                    if (modelWeighingConfiguration.Linearity != null)
                    {
                        // The ?? operator calls InitializeLinearity only when the lookup returns
                        // null, so an existing row is updated in place rather than duplicated.
                        ILinearity linearity = linearityProxy.Call(x => x.GetLinearityByConfiguration(config.EntityId)) ?? linearityProxy.Call(x => x.InitializeLinearity());
                        linearity.Absolute = modelWeighingConfiguration.Linearity.Absolute;
                        linearity.Configuration = config;
                        linearity.Increment = modelWeighingConfiguration.Linearity.Increment;
                        linearity.MaxCap = modelWeighingConfiguration.Linearity.MaxCap;
                        linearity.ReferenceWeight = modelWeighingConfiguration.Linearity.ReferenceWeight;
                        linearity.Tolerance = modelWeighingConfiguration.Linearity.Tolerance;

                        linearityProxy.Call(x => x.SaveLinearity(linearity, true));
                    }
                    else
                    {
                        ILinearity linearity = linearityProxy.Call(x => x.GetLinearityByConfiguration(config.EntityId));
                        if (linearity != null)
                        {
                            linearityProxy.Call(x => x.DeleteLinearity(linearity));
                        }
                    }

                    if (modelWeighingConfiguration.Eccentricity != null)
                    {
                        IEccentricity eccentricity = eccentricityProxy.Call(x => x.GetEccentricityByConfiguration(config.EntityId)) ?? eccentricityProxy.Call(x => x.InitializeEccentricity());
                        eccentricity.Configuration = config;
                        // The platter shape arrives as a name and is resolved to the local entity
                        // by that name, so the shape must already exist locally to be linked.
                        eccentricity.PlatterShape = platterShapeProxy.Call(x => x.GetPlatterShapeByName(modelWeighingConfiguration.Eccentricity.PlatterShape));
                        eccentricity.ReferenceWeight = modelWeighingConfiguration.Eccentricity.ReferenceWeight;
                        eccentricity.Tolerance = modelWeighingConfiguration.Eccentricity.Tolerance;
                        eccentricity.EccMethode = modelWeighingConfiguration.Eccentricity.EccMethode;

                        eccentricityProxy.Call(x => x.SaveEccentricity(eccentricity, true));
                    }
                    else
                    {
                        IEccentricity eccentricity = eccentricityProxy.Call(x => x.GetEccentricityByConfiguration(config.EntityId));
                        if (eccentricity != null)
                        {
                            eccentricityProxy.Call(x => x.DeleteEccentricity(eccentricity));
                        }
                    }

                    if (modelWeighingConfiguration.Sensitivity != null)
                    {
                        ISensitivity sensitivity = sensitivityProxy.Call(x => x.GetSensitivityByConfiguration(config.EntityId)) ?? sensitivityProxy.Call(x => x.InitializeSensitivity());
                        sensitivity.Configuration = config;
                        sensitivity.WeightClass = modelWeighingConfiguration.Sensitivity.WeightClass;
                        sensitivity.ReferenceWeight = modelWeighingConfiguration.Sensitivity.ReferenceWeight;
                        sensitivity.SensitivityDrift = modelWeighingConfiguration.Sensitivity.SensitivityDrift;
                        sensitivity.Tolerance = modelWeighingConfiguration.Sensitivity.Tolerance;
                        sensitivity.SensMethode = modelWeighingConfiguration.Sensitivity.SensMethode;
                        // The drift unit is likewise resolved from the server's name to a local
                        // entity rather than copied as a value.
                        sensitivity.SensitivityDriftUnitOfMeasure =
                            sensitivityDriftUnitOfMeasureProxy.Call(x => x.GetSensitivityDriftUnitOfMeasureByName(modelWeighingConfiguration.Sensitivity.SensitivityDriftUnitOfMeasure));

                        sensitivityProxy.Call(x => x.SaveSensitivity(sensitivity, true));
                    }
                    else
                    {
                        ISensitivity sensitivity = sensitivityProxy.Call(x => x.GetSensitivityByConfiguration(config.EntityId));
                        if (sensitivity != null)
                        {
                            sensitivityProxy.Call(x => x.DeleteSensitivity(sensitivity));
                        }
                    }

                    if (modelWeighingConfiguration.TemperatureTolerance != null)
                    {
                        ITemperatureTolerance tempTolerance = temperatureToleranceProxy.Call(x => x.GetTemperatureToleranceByConfiguration(config.EntityId)) ?? temperatureToleranceProxy.Call(x => x.InitializeTemperatureTolerance());
                        // The server's int values are stored in long properties.
                        tempTolerance.ToleranceAbove = modelWeighingConfiguration.TemperatureTolerance.ToleranceAbove;
                        tempTolerance.Configuration = config;
                        tempTolerance.ToleranceBelow = modelWeighingConfiguration.TemperatureTolerance.ToleranceBelow;
                        tempTolerance.MoistureReadability = modelWeighingConfiguration.TemperatureTolerance.MoistureReadability;
                        tempTolerance.ReadabilityTemperature = modelWeighingConfiguration.TemperatureTolerance.MoistureReadabilityTemperature;
                        tempTolerance.ReadabilityRangeFrom = modelWeighingConfiguration.TemperatureTolerance.ReadabilityRangeFrom;
                        tempTolerance.ReadabilityRangeTo = modelWeighingConfiguration.TemperatureTolerance.ReadabilityRangeTo;
                        // Loads every temperature unit and takes the first whose trimmed name
                        // equals the server's trimmed name, so " C" and "C" match. With no match,
                        // FirstOrDefault gives null, which is stored as the unit; a null server
                        // name throws in Trim and rolls back the page.
                        tempTolerance.UnitOfMeasure = temperatureUnitOfMeasureProxy.Call(
                            x =>
                                x.GetAllTemperatureUnitOfMeasures()
                                    .FirstOrDefault(t => t.Name.Trim() == modelWeighingConfiguration.TemperatureTolerance.UnitOfMeasure.Trim()));
                        tempTolerance.MoisturecSmartCalReadabilityValue = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalReadabilityValue;
                        tempTolerance.MoisturecSmartCalTestTempValue = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTestTempValue;
                        tempTolerance.MoisturecSmartCalTestTimeValue = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTestTimeValue;
                        tempTolerance.MoisturecSmartCalTest70Value = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest70Value;
                        tempTolerance.MoisturecSmartCalTest70TolValuePlus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest70TolValuePlus;
                        tempTolerance.MoisturecSmartCalTest70TolValueMinus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest70TolValueMinus;
                        tempTolerance.MoisturecSmartCalTest100Value = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest100Value;
                        tempTolerance.MoisturecSmartCalTest100TolValuePlus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest100TolValuePlus;
                        tempTolerance.MoisturecSmartCalTest100TolValueMinus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest100TolValueMinus;
                        tempTolerance.MoisturecSmartCalTest130Value = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest130Value;
                        tempTolerance.MoisturecSmartCalTest130TolValuePlus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest130TolValuePlus;
                        tempTolerance.MoisturecSmartCalTest130TolValueMinus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest130TolValueMinus;
                        tempTolerance.MoisturecSmartCalTest160Value = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest160Value;
                        tempTolerance.MoisturecSmartCalTest160TolValuePlus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest160TolValuePlus;
                        tempTolerance.MoisturecSmartCalTest160TolValueMinus = modelWeighingConfiguration.TemperatureTolerance.MoisturecSmartCalTest160TolValueMinus;

                        temperatureToleranceProxy.Call(x => x.SaveTemperatureTolerance(tempTolerance, true));
                    }
                    else
                    {
                        ITemperatureTolerance tempTolerance = temperatureToleranceProxy.Call(x => x.GetTemperatureToleranceByConfiguration(config.EntityId));
                        if (tempTolerance != null)
                        {
                            temperatureToleranceProxy.Call(x => x.DeleteTemperatureTolerance(tempTolerance));
                        }
                    }

                    if (modelWeighingConfiguration.Repeatability != null)
                    {
                        IRepeatability repeatability = repeatabilityProxy.Call(x => x.GetRepeatabilityByConfiguration(config.EntityId)) ?? repeatabilityProxy.Call(x => x.InitializeRepeatability());
                        repeatability.Points = modelWeighingConfiguration.Repeatability.Points;
                        repeatability.Configuration = config;
                        repeatability.ReferenceWeight = modelWeighingConfiguration.Repeatability.ReferenceWeight;
                        repeatability.Tolerance = modelWeighingConfiguration.Repeatability.Tolerance;
                        repeatability.RepRefWtValueFineRange = modelWeighingConfiguration.Repeatability.RepRefWtValueFineRange;
                        repeatability.RepTolWtValuePlusFineRange = modelWeighingConfiguration.Repeatability.RepTolWtValuePlusFineRange;
                        repeatability.RepTolWtValueMinusFineRange = modelWeighingConfiguration.Repeatability.RepTolWtValueMinusFineRange;
                        repeatability.RepAutoRefWtValue = modelWeighingConfiguration.Repeatability.RepAutoRefWtValue;
                        repeatability.RepAutoTolWtValuePlus = modelWeighingConfiguration.Repeatability.RepAutoTolWtValuePlus;
                        repeatability.RepAutoTolWtValueMinus = modelWeighingConfiguration.Repeatability.RepAutoTolWtValueMinus;
                        repeatability.RepAutoPoints = modelWeighingConfiguration.Repeatability.RepAutoPoints;
                        repeatability.RepAutoMethodChapter = modelWeighingConfiguration.Repeatability.RepAutoMethodChapter;
                        repeatability.RepAutoMethodVersion = modelWeighingConfiguration.Repeatability.RepAutoMethodVersion;
                        repeatability.RepAutoRefWtValueFineRange = modelWeighingConfiguration.Repeatability.RepAutoRefWtValueFineRange;
                        repeatability.RepAutoTolWtValuePlusFineRange = modelWeighingConfiguration.Repeatability.RepAutoTolWtValuePlusFineRange;
                        repeatability.RepAutoTolWtValueMinusFineRange = modelWeighingConfiguration.Repeatability.RepAutoTolWtValueMinusFineRange;
                        repeatability.RepAutoPointsFineRange = modelWeighingConfiguration.Repeatability.RepAutoPointsFineRange;
                        repeatability.RepAutoMethodChapterFineRange = modelWeighingConfiguration.Repeatability.RepAutoMethodChapterFineRange;
                        repeatability.RepAutoMethodVersionFineRange = modelWeighingConfiguration.Repeatability.RepAutoMethodVersionFineRange;
                        repeatability.Rep5ABARefWtValue = modelWeighingConfiguration.Repeatability.Rep5ABARefWtValue;
                        repeatability.Rep5ABATolWtValuePlus = modelWeighingConfiguration.Repeatability.Rep5ABATolWtValuePlus;
                        repeatability.Rep5ABAMethodChapter = modelWeighingConfiguration.Repeatability.Rep5ABAMethodChapter;
                        repeatability.Rep5ABAMethodVersion = modelWeighingConfiguration.Repeatability.Rep5ABAMethodVersion;
                        repeatability.RepMethode = modelWeighingConfiguration.Repeatability.RepMethode;
                        repeatability.McStabilisationTimeValue = modelWeighingConfiguration.Repeatability.McStabilisationTimeValue;

                        repeatabilityProxy.Call(x => x.SaveRepeatability(repeatability, true));
                    }
                    else
                    {
                        IRepeatability repeatability = repeatabilityProxy.Call(x => x.GetRepeatabilityByConfiguration(config.EntityId));
                        if (repeatability != null)
                        {
                            repeatabilityProxy.Call(x => x.DeleteRepeatability(repeatability));
                        }
                    }

                    // Temperatures form a list keyed by Order rather than a single row. Local
                    // entries whose Order the server no longer sends are deleted, then each server
                    // entry updates the local entry with the same Order or creates one. For
                    // example, local orders 1, 2, 3 and server orders 1, 3, 4 delete 2, update 1
                    // and 3, and add 4.
                    if (modelWeighingConfiguration.TemperatureList != null)
                    {
                        IList<ITemperature> temperatures = temperatureProxy.Call(x => x.GetTemperatureByConfiguration(config.EntityId));

                        // Orders are widened to long for comparison with the local Order values
                        // through Contains. The query is lazy and is re-evaluated on every
                        // Contains check.
                        IEnumerable<long> measurements = modelWeighingConfiguration.TemperatureList.Select(x => (long)x.Order);

                        // Deletions run first, against the list read above. The upsert loop
                        // matches against that same list, but a deleted entry is never matched
                        // again because its Order is absent from the server list.
                        temperatures.Where(x => !measurements.Contains(x.Order)).ForEach(y =>
                                                                                             {
                                                                                                 temperatureProxy.Call(x => x.DeleteTemperature(y));
                                                                                             });

                        foreach (
                            DataContracts.Temperature temp in modelWeighingConfiguration.TemperatureList)
                        {
                            // When a local entry with this Order exists and the server list
                            // repeats that Order, each duplicate updates the same entry and the
                            // last one wins.
                            ITemperature temperature = temperatures.FirstOrDefault(x => x.Order == temp.Order) ?? temperatureProxy.Call(x => x.InitializeTemperature());
                            temperature.Order = temp.Order;
                            temperature.Configuration = config;
                            temperature.TargetTemp = temp.TargetTemp;
                            temperature.TimeInterval = temp.TimeInterval;
                            temperature.ToleranceAbove = temp.ToleranceAbove;
                            temperature.ToleranceBelow = temp.ToleranceBelow;
                            // The full unit list is fetched again for every temperature entry and
                            // matched by trimmed name, as for the tolerance unit above.
                            temperature.UnitOfMeasure =
                                temperatureUnitOfMeasureProxy.Call(
                                    x => x.GetAllTemperatureUnitOfMeasures().FirstOrDefault(t => t.Name.Trim() == temp.UnitOfMeasure.Trim()));

                            temperatureProxy.Call(x => x.SaveTemperature(temperature, true));
                        }
                    }
                    else
                    {
                        // A null list from the server removes every local temperature for this
                        // configuration; an empty list has the same effect through the branch
                        // above, since no Order matches.
                        IList<ITemperature> temperatures = temperatureProxy.Call(x => x.GetTemperatureByConfiguration(config.EntityId));

                        temperatures.ForEach(y =>
                                                {
                                                    temperatureProxy.Call(x => x.DeleteTemperature(y));
                                                });
                    }

                    // Overwritten for each item, so after the loop it holds the last item's value
                    // in enumeration order.
                    sequenceNumber = (int)modelWeighingConfiguration.SequenceNumber;
                }

                // The first existing tracking record for this data type is updated rather than a
                // new one being added; this is the value GetBatchModelWeighingConfigurations reads
                // as its resume point.
                lastSequenceUpdate = dataUpdateTrackingProxy.Call(x => x.GetByTypeAndServiceTool("ModelWeighingConfiguration", null)).FirstOrDefault()
                                        ?? dataUpdateTrackingProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ModelWeighingConfiguration";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateTrackingProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // The commit follows the tracking update, so the page's configurations and its
                // resume point are committed in the same transaction.
                transactionProxy.Call(x => x.Commit());
            }
            catch (Exception)
            {
                // Rollback undoes the page's saves and the tracking update. The exception is
                // rethrown, which ends the paged loop and lets Start report the error.
                transactionProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
