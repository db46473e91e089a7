using System;
using System.Threading.Tasks;
using SAP.SecureStore;
using Xunit;

namespace Sap.Tests
{
    public class DataVaultTests
    {
        [Fact]
        public async Task StoredValueReadsBackAfterLockAndUnlock_WrongPasswordDoesNotUnlock()
        {
            string vaultId = "sap.tests.vault." + Guid.NewGuid().ToString("N");
            const string password = "Secret#2024pw";
            await DataVault.VaultExistsAsync(vaultId);
            MonoLogging.FileSystemOnly();
            var vault = await DataVault.CreateVaultAsync(vaultId, password);
            try
            {
                await vault.SetStringAsync("token", "value-1");
                vault.Lock();
                Assert.True(vault.IsLocked);

                var wrong = await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)wrong).Type);
                Assert.True(vault.IsLocked);

                await vault.UnlockAsync(password);
                Assert.False(vault.IsLocked);
                Assert.Equal("value-1", await vault.GetStringAsync("token"));
            }
            finally
            {
                vault.Dispose();
                await DataVault.DeleteVaultAsync(vaultId);
            }
        }

        [Fact]
        public async Task LockedVaultRefusesPasswordChangeWithoutOldPassword()
        {
            string vaultId = "sap.tests.vault." + Guid.NewGuid().ToString("N");
            await DataVault.VaultExistsAsync(vaultId);
            MonoLogging.FileSystemOnly();
            var vault = await DataVault.CreateVaultAsync(vaultId, "Secret#2024pw");
            try
            {
                vault.Lock();
                var refused = await Assert.ThrowsAnyAsync<Exception>(() => vault.ChangePasswordAsync(null, "Other#2024pw"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)refused).Type);
                Assert.True(vault.IsLocked);
            }
            finally
            {
                vault.Dispose();
                await DataVault.DeleteVaultAsync(vaultId);
            }
        }

        [Fact]
        public async Task SuccessfulUnlockRestoresTheFullRetryLimit()
        {
            string vaultId = "sap.tests.vault." + Guid.NewGuid().ToString("N");
            await DataVault.VaultExistsAsync(vaultId);
            MonoLogging.FileSystemOnly();
            var vault = await DataVault.CreateVaultAsync(vaultId, "Secret#2024pw", new DataVaultPasswordPolicy { RetryLimit = 2 });
            try
            {
                vault.Lock();
                await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                await vault.UnlockAsync("Secret#2024pw");
                vault.Lock();
                await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                var second = await Assert.ThrowsAnyAsync<Exception>(() => vault.UnlockAsync("wrong-password"));
                Assert.Equal(DataVaultExceptionType.InvalidPassword, ((IDataVaultException)second).Type);
            }
            finally
            {
                vault.Dispose();
                await DataVault.DeleteVaultAsync(vaultId);
            }
        }
    }
}
