/*
 * Tests reach DSMSync code that has no public entry point through reflection: DetermineBatchSize
 * on an upload process, and a translation from a service Dimension to the local DimensionContract.
 * The batch-size assertions share one process, so each expected value follows from the size the
 * previous call left.
 */
using System;
using System.Reflection;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator.WindsorAdapter;
using DSMSync.Processes.Data;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using Xunit;

namespace DsmSync.Tests
{
    public class BatchAndTranslationTests
    {
        private static int DetermineBatchSize(object process, bool? lastAttemptSucceeded, int attemptsLeft, int failedAttempts, TimeSpan took)
        {
            // The method is declared two base classes above EquipmentUploadProcess; the argument
            // array follows its parameter order.
            var method = process.GetType().BaseType.BaseType.GetMethod("DetermineBatchSize", BindingFlags.Instance | BindingFlags.NonPublic);
            return (int)method.Invoke(process, new object[] { lastAttemptSucceeded, attemptsLeft, failedAttempts, took });
        }

        [Fact]
        public void Batch_size_starts_at_the_start_size_and_grows_towards_half_the_service_timeout()
        {
            SyncContainer.Create("http://127.0.0.1:9/");
            // The 60 s timeout is the basis of the worked numbers below.
            DSMUtilities.Utilities.ConfigurationData.SetServiceBindingTimeout(TimeSpan.FromSeconds(60));
            // The first argument is the start size that the first assertion expects back.
            var process = new EquipmentUploadProcess(200, 4);

            // A null result for the last attempt means no attempt has run yet, so the start size
            // comes back.
            Assert.Equal(200, DetermineBatchSize(process, null, 4, 0, TimeSpan.Zero));
            // 200 items took 6 s of a 60 s timeout: aim for 30 s, so 200 * 60 / 6 / 2 = 1000.
            Assert.Equal(1000, DetermineBatchSize(process, true, 4, 0, TimeSpan.FromSeconds(6)));
            // Within 10 % of the timeout the size stays.
            Assert.Equal(1000, DetermineBatchSize(process, true, 4, 0, TimeSpan.FromSeconds(57)));
            // A timed-out attempt halves the size; on the last attempt it drops to 5 %.
            Assert.Equal(500, DetermineBatchSize(process, false, 3, 1, TimeSpan.Zero));
            // The previous call left 500; 5 % of 500 is 25.
            Assert.Equal(25, DetermineBatchSize(process, false, 1, 2, TimeSpan.Zero));
        }

        [Fact]
        public void A_server_dimension_becomes_the_local_dimension_contract()
        {
            // Looked up by full name; GetType returns null if the name is not found, and the next
            // line then throws.
            var translations = typeof(EquipmentUploadProcess).Assembly.GetType("DSMSync.Processes.Data.Translations.DimensionTranslations");
            var fromService = translations.GetMethod("FromServiceEntity", BindingFlags.Static | BindingFlags.Public);

            var local = (DimensionContract)fromService.Invoke(null, new object[] { new Dimension { Height = 1.5, Length = 2.5, Width = 3.5 } });

            Assert.Equal(1.5, local.Heigth);
            Assert.Equal(2.5, local.Length);
            Assert.Equal(3.5, local.Width);
            // A null dimension translates to null.
            Assert.Null(fromService.Invoke(null, new object[] { null }));
        }
    }
}
