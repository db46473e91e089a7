/*
 * Builds 20000 passports in parallel, each with a fresh root GUID, and checks that every header
 * carries its own root ID, so concurrent builds share no state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SAP.Supportability.Tracing;
using Xunit;

namespace Sap.Tests
{
    public class ExtendedPassportTests
    {
        [Fact]
        public void PassportsBuiltAtTheSameTimeEachCarryTheirOwnRootId()
        {
            bool[] own = new bool[20000];
            Parallel.For(0, own.Length, i =>
            {
                Guid root = Guid.NewGuid();
                string header = new ExtendedPassport(root, Guid.NewGuid(), (int)E2ETraceLevel.Medium).HeaderString;
                // The root ID is written as 16 raw bytes at byte 186, i.e. hex characters 372 to 403.
                own[i] = header.Substring(372, 32) == BitConverter.ToString(root.ToByteArray()).Replace("-", "");
            });

            // Counts headers whose root ID did not match; any nonzero count fails.
            Assert.Equal(0, own.Count(ok => !ok));
        }
    }
}
