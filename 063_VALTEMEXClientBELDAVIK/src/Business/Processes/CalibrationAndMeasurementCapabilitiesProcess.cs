/*
 * Reads and synchronizes calibration and measurement capability records in the local database.
 * Reading first resolves a service provider number for a customer location, trying the caller's
 * default, then the customer's territory, then the customer's devices. It then loads that
 * provider's rows through a raw SQL query mapped onto contract objects. Saving walks the incoming
 * contracts and inserts, updates or deletes the local entity with the same ServerCmcId, all inside
 * one transaction started and committed through a transaction process proxy and rolled back on any
 * exception. Both methods open the extended session first and close it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Service.Proxy;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    class CalibrationAndMeasurementCapabilitiesProcess : ICalibrationAndMeasurementCapabilitiesProcess
    {
        readonly IExtendedSessionProcess sessionProcess;
        readonly IDataAccessComponent dac;
        readonly IProxyFactory proxyFactory;
        public CalibrationAndMeasurementCapabilitiesProcess(IExtendedSessionProcess sessionProcess, IDataAccessComponent dac, IProxyFactory proxyFactory)
        {
            this.sessionProcess = sessionProcess;
            this.dac = dac;
            this.proxyFactory = proxyFactory;
        }
        
        /// <summary>
        /// Returns an empty list when a provider is found but has no rows, and throws
        /// ArgumentException when no provider can be determined by any of the three sources.
        /// </summary>
        public IList<CalibrationAndMeasurementCapabilityContract> GetCmcsForCustomerLocationNumber(string customerLocationNumber, string defaultServiceProvider)
        {
            try
            {
                sessionProcess.OpenSession();
                using (var idac = dac.Open())
                {
                    // A null or empty default triggers the territory lookup: for example, default
                    // "" with location "1001" queries CustomerTerritory for customer "1001" and
                    // takes the first territory's provider, or null if there is none.
                    var serviceProviderNumber =
                        string.IsNullOrEmpty(defaultServiceProvider)
                            ? idac.Session.Query<VALTEMEX.Client.BELDAVIK.Data.Entities.CustomerTerritory>().Where(x => x.Customer.LocationNumber == customerLocationNumber).Select(x => x.Territory.ServiceProvider).FirstOrDefault()
                            : defaultServiceProvider;
                    // Second fallback: the first device at the location whose SalesOrg is set
                    // supplies the provider, and devices without a SalesOrg are filtered out
                    // before SalesOrg.ServiceProvider is read.
                    if(serviceProviderNumber == null)
                    serviceProviderNumber = idac.Query<VALTEMEX.Client.BELDAVIK.Data.Entities.Device>()
                        .Where(x => x.Customer.LocationNumber == customerLocationNumber && x.SalesOrg != null)
                        .Select(x => x.SalesOrg.ServiceProvider).FirstOrDefault();

                    if (serviceProviderNumber == null)
                        throw new ArgumentException(string.Format("Unable to determine service provider for {0} Customer Location Number", customerLocationNumber), "customerLocationNumber");

                    // AliasToBean fills contract properties by column name, so every selected
                    // column must keep the exact name of a property on
                    // CalibrationAndMeasurementCapabilityContract; the provider number is bound as
                    // a named parameter rather than inserted into the SQL text.
                    return idac
                        .Session.CreateSQLQuery(@"SELECT
                                                                ServerCmcId,
                                                                ServiceProviderNumber,
                                                                TestLoadMoreThanValue,
                                                                UnitOfMeasureMoreThan,
                                                                TestLoadLessThanOrEqualValue,
                                                                UnitOfMeasureLessThanOrEqual,
                                                                Substitution,
                                                                StepValue,
                                                                StepUnitOfMeasure,
                                                                LinearInterceptValue,
                                                                LinearInterceptUnitOfMeasure,
                                                                LinearSlopeValue,
                                                                InterpolationValue1,
                                                                InterpolationUnitOfMeasure1,
                                                                InterpolationValue2,
                                                                InterpolationUnitOfMeasure2
                                                            FROM CalibrationAndMeasurementCapability
                                                            WHERE ServiceProviderNumber = :serviceProviderNumber")
                        .SetParameter("serviceProviderNumber", serviceProviderNumber)
                        .SetResultTransformer(
                            Transformers.AliasToBean<CalibrationAndMeasurementCapabilityContract>()).List<CalibrationAndMeasurementCapabilityContract>();
                }
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// If cmcs is null, the foreach throws after BeginTransaction, which leads to a rollback
        /// and a rethrow.
        /// </summary>
        public void SaveUpdateCmcs(IEnumerable<CalibrationAndMeasurementCapabilityContract> cmcs)
        {
            // The proxy is created before the try so that the catch block can reach it to roll
            // back.
            var transactionProxy = proxyFactory.CreateProxy<Contracts.Processes.ITransactionProcess>();
            try
            {
                sessionProcess.OpenSession();
                using (var idac = dac.Open())
                {
                    transactionProxy.Call(x => x.BeginTransaction());
                    foreach (var cmc in cmcs)
                    {
                        // Matching uses ServerCmcId alone; if several local rows share that id,
                        // FirstOrDefault picks the first one.
                        var existingCmc = idac.Session.Query<VALTEMEX.Client.BELDAVIK.Data.Entities.CalibrationAndMeasurementCapability>().FirstOrDefault(x => x.ServerCmcId == cmc.ServerCmcId);
                        if (existingCmc == null)
                        {
                            // Deleted is compared with true, so a null value counts as not
                            // deleted; a contract marked deleted that has no local row is simply
                            // skipped.
                            if(cmc.Deleted != true)
                            {
                                existingCmc = Data.Entities.CalibrationAndMeasurementCapability.CreateNewCmc(
                                    cmc.ServerCmcId, cmc.ServiceProviderNumber, cmc.InterpolationUnitOfMeasure1,
                                    cmc.InterpolationUnitOfMeasure2, cmc.InterpolationValue1, cmc.InterpolationValue2, cmc.LinearInterceptUnitOfMeasure, cmc.LinearInterceptValue,
                                    cmc.LinearSlopeValue, cmc.StepUnitOfMeasure, cmc.StepValue, cmc.Substitution, cmc.TestLoadLessThanOrEqualValue, cmc.TestLoadMoreThanValue,
                                    cmc.UnitOfMeasureLessThanOrEqual, cmc.UnitOfMeasureMoreThan, cmc.WeightSetType, cmc.WeightSetClass);

                                idac.Session.Save(existingCmc);
                            }
                        }
                        else
                        {
                            if (cmc.Deleted == true)
                                idac.Session.Delete(existingCmc);
                            else
                            {
                                // Update copies the contract's values onto the loaded entity, and
                                // Session.Update then marks that entity for saving.
                                existingCmc.Update(cmc);
                                idac.Session.Update(existingCmc); 
                            }
                        }
                    }
                    // Flush sends all pending inserts, updates and deletes to the database before
                    // the commit is requested.
                    idac.Session.Flush();
                    transactionProxy.Call(x => x.Commit());
                }
            }
            catch (Exception)
            {

                // Runs for any failure inside the try, including one from flush or commit, and
                // then rethrows the original exception to the caller.
                transactionProxy.Call(x=>x.Rollback());
                throw;
            }
            finally
            {
                sessionProcess.CloseSession();
            }
        }
    }
}
