/*
 * Exercises a secure-store vault's lock, unlock, password-change and retry-limit behaviour.
 * WithNewVault gives each test a uniquely named vault created with the shared Password and deletes
 * it afterwards, even when a step throws. Failures are checked by casting the caught exception to
 * IDataVaultException and reading its Type.
 */
using System;
using System.Threading.Tasks;
using SAP.SecureStore;
using Xunit;

namespace Sap.Tests
{
    public class DataVaultTests
    {
        private const string Password = "Secret#2024pw";

        /// <summary>
        /// Runs the steps on a new vault with the given policy (the default one when null); the
        /// vault is deleted afterwards.
        /// </summary>
        private static async Task WithNewVault(DataVaultPasswordPolicy policy, Func<DataVault, Task> steps)
        {
            // The GUID suffix keeps vault ids unique across tests and runs.
            string vaultId = "sap.tests.vault." + Guid.NewGuid().ToString("N");
            // Calling a static member of DataVault runs its static constructor, which MonoLogging
            // says sets the Console destination; doing it here means FileSystemOnly on the next
            // line overrides that setting. The result is unused.
            await DataVault.VaultExistsAsync(vaultId);
            MonoLogging.FileSystemOnly();
            var vault = policy == null
                ? await DataVault.CreateVaultAsync(vaultId, Password)
                : await DataVault.CreateVaultAsync(vaultId, Password, policy);
            try
            {
                await steps(vault);
            }
            finally
            {
                // The vault is disposed before DeleteVaultAsync removes it by id.
                vault.Dispose();
                await DataVault.DeleteVaultAsync(vaultId);
            }
        }

        [Fact]
        public Task StoredValueReadsBackAfterLockAndUnlock_WrongPasswordDoesNotUnlock()
        {
            return WithNewVault(null, async vault =>
            {
                await vault.SetStringAsync("token", "value-1");
                vault.Lock();
                Assert.True(vault.IsLocked);

                // Any exception type is accepted; the check is on its vault error type, and a
                // wrong password must leave the vault locked.
                var wrong = await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)wrong).Type);
                Assert.True(vault.IsLocked);

                await vault.UnlockAsync(Password);
                Assert.False(vault.IsLocked);
                Assert.Equal("value-1", await vault.GetStringAsync("token"));
            });
        }

        [Fact]
        public Task LockedVaultRefusesPasswordChangeWithoutOldPassword()
        {
            return WithNewVault(null, async vault =>
            {
                vault.Lock();
                // With the vault locked and null as the old password, the change is refused as
                // InvalidPassword and the vault stays locked.
                var refused = await Assert.ThrowsAnyAsync<Exception>(() => vault.ChangePasswordAsync(null, "Other#2024pw"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)refused).Type);
                Assert.True(vault.IsLocked);
            });
        }

        [Fact]
        public Task SuccessfulUnlockRestoresTheFullRetryLimit()
        {
            // RetryLimit 2: one wrong attempt, a correct unlock, then two wrong attempts. Without
            // a reset the later pair would be the second and third wrong attempts; with it they
            // are the first and second, within the limit, so the last still reports
            // InvalidPassword.
            return WithNewVault(new DataVaultPasswordPolicy { RetryLimit = 2 }, async vault =>
            {
                vault.Lock();
                await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                await vault.UnlockAsync(Password);
                vault.Lock();
                await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                var second = await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)second).Type);
            });
        }
    }
}
