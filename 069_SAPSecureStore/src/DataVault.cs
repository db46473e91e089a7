/*
 * Keeps named values in per-vault directories of isolated storage: each value in its own
 * GUID-named file plus a replica, and a datavault index mapping keys to file names, types and
 * vault settings. Values are AES-encrypted with a key derived from the password, or a generated
 * default password, and a per-vault salt, then wrapped by ProtectedData; the index gets only
 * ProtectedData, so it loads while locked. Open instances sit in a static registry; create, get
 * and delete are serialized by a static semaphore, each vault's writes by its own. An instance
 * must be unlocked to use values and disposed before deletion.
 */
namespace SAP.SecureStore
{
    #region cite
    using SAP.Supportability;
    using SAP.Supportability.Logging;
    using SAP.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    #endregion

//    DataVault class.
//    This File uses following places for storing data:
//    1. IsolatedStorageFile 
    public sealed partial class DataVault : IDisposable
    {
        /// <summary>
        /// Stream encryption reads input in chunks of up to 1 &lt;&lt; 20 = 1,048,576 bytes; each
        /// chunk is encrypted and framed on its own, so the whole input never has to sit in memory.
        /// </summary>
        private static int chunkSize = 1 << 20;

        /// <summary>
        /// Per-instance gate with one slot: InternalStoreReferenceAndDataAsync and
        /// InternalDeleteValueAsync take it so index and file writes for this vault do not
        /// interleave. Dispose disposes it and sets it to null.
        /// </summary>
        private SemaphoreSlim lockObject = new SemaphoreSlim(1);
        /// <summary>
        /// Static gate with one slot shared by create, get and delete, so only one of them touches
        /// dataVaults and the storage directories at a time across all vaults.
        /// </summary>
        private static readonly SemaphoreSlim lockObjectLifeCycle = new SemaphoreSlim(1);

        private static CommonLogger logger; //initialization with IOutputLogger in static constructor
        /// <summary>
        /// Registry of open instances keyed by directory name (the hashed id for vaults made by
        /// this class). Get returns the registered instance, Dispose removes it, and deletion is
        /// refused while an entry exists.
        /// </summary>
        private static Dictionary<string, DataVault> dataVaults;
        /// <summary>
        /// One store for every vault, scoped to user, domain and assembly; each vault is a
        /// top-level directory named by its Id, holding the index, value files and their replicas.
        /// </summary>
        private static IsolatedStorageFile isolatedStorage;

        /// <summary>
        /// Suffix of the per-vault password-hash key built by CreateVaultKey; an index still
        /// holding the hash under this bare name is rewritten by MigrateOldCredentialsAsync.
        /// </summary>
        private static string keyDefaultVaultKeyId;
        /// <summary>
        /// Index keys for settings stored as plain index entries rather than value files; DataNames
        /// hides them and the generic get reports them as missing keys.
        /// </summary>
        private static string keyPasswordPolicyKey;
        /// <summary>
        /// Stored in the password entry instead of a password hash when a vault has no password;
        /// opening compares the entry with it to set IsDefaultPasswordUsed.
        /// </summary>
        private static string defaultPasswordHash;
        /// <summary>
        /// Timeout seconds, last reset tick and remaining retries are each kept as decimal text in
        /// an entry's Reference, parsed with uint.Parse or int.Parse when read.
        /// </summary>
        private static string keyTimeoutInSeconds;
        private static string keyResetTimeoutTick;
        private static string keyRetryCount;

        /// <summary>
        /// Prefixes only: GetKeyDefaultKeyForVault and GetKeySaltForVault append the vault Id,
        /// giving each vault its own default-password and salt entries.
        /// </summary>
        private static string keyDefaultKey;
        private static string keySalt;

        /// <summary>
        /// Entries whose text the Level1 branch of stream decryption uses as the DES key and IV.
        /// </summary>
        private static string keyEncryptPassword;
        private static string keyEncryptIV;

        /// <summary>
        /// Appended to a file name for the second copy that EncryptDataToFileAndReplicateAsync
        /// writes and that reads fall back to when the primary file fails.
        /// </summary>
        private static string replicateSuffix;

        // existing datavault values are stored locally
        private Dictionary<string, ItemInfo> references = new Dictionary<string, ItemInfo>();

        /// <summary>
        /// Per-instance key of the password-hash entry: Id + '_' + keyDefaultVaultKeyId, set in the
        /// constructor.
        /// </summary>
        private string keyVaultKeyId;

        private bool disposed;

        /// <summary>
        /// Backing flag of IsLocked; the getter can turn it true on its own once the timeout
        /// expires in the background.
        /// </summary>
        private bool isLocked;
        /// <summary>
        /// Cached count of wrong passwords still allowed. uint.MaxValue means not loaded:
        /// DecrementRemainingRetriesAsync reloads the stored count whenever the cache exceeds the
        /// policy's RetryLimit.
        /// </summary>
        private uint remainingRetryCount = uint.MaxValue;

        /// <summary>
        /// Cipher for the AES layer; null until create or unlock assigns it, and ReEncryptDataAsync
        /// swaps it between the old and new key while re-encrypting.
        /// </summary>
        private AesManaged aes;
        private DataVaultPasswordPolicy passwordPolicy;
        /// <summary>
        /// True while the application is in the foreground; only when false does the IsLocked
        /// getter apply the lock timeout.
        /// </summary>
        private bool applicationActive = true;

        /// <summary>
        /// Public level codes for the int overloads of DecryptStringAsync and DecryptStreamAsync: 1
        /// casts to EncryptionLevel.Level1, the ProtectedData layer alone, and EncryptionLevel2's 3
        /// casts to Level1 | Level2, both layers.
        /// </summary>
        public static int EncryptionLevel1
        {
            get
            {
                return 1;
            }
        }

        public static int EncryptionLevel2
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Sets the internal key names, the registry and the store before any instance exists, and
        /// creates the logger only after the log level and destinations are set.
        /// </summary>
        static DataVault()
        {
            keyDefaultVaultKeyId = @"vault_key.{12371B23-DC1F-4CF1-8055-C370B1B4E3DA}";
            keyPasswordPolicyKey = @"password_policy_key.{9BC32FBD-11D5-414C-8E85-0550D5DCFD3F}";
            defaultPasswordHash = @"0866e10bd117ef93de04e4b9f1cafb34";
            keyTimeoutInSeconds = @"Vault_TimeoutInSeconds.{D6DCF4F9-00EC-40D5-BC09-F216B8A63531}";
            keyResetTimeoutTick = @"Vault_Tick.{A60BDEF5-B605-4C39-A530-7622D7417E35}";
            keyRetryCount = @"Vault_RetryCount.{E9BC6928-19FD-4D45-ABE9-99538F918760}";

            keyDefaultKey = @"Vault_EncryptPassword.{80B914A1-C104-4813-BEEA-2994DFD27ABF}";
            keySalt = @"Vault_EncryptIV.{7AD28DAB-DB03-42A2-B5FA-99782E9C38B4}";

            keyEncryptPassword = @"Vault_EncryptPassword.{2E8EE27A-6341-47C4-B231-D47B898FC75A}";
            keyEncryptIV = @"Vault_EncryptIV.{013E7A6D-2391-49DE-95D8-FB1177A76776}";

            replicateSuffix = @"_replicate.{E5BB2564-F8BD-495D-ADD8-E936DEE5E4CB}";


            dataVaults = new Dictionary<string, DataVault>();
            isolatedStorage = System.IO.IsolatedStorage.IsolatedStorageFile.GetStore(System.IO.IsolatedStorage.IsolatedStorageScope.User | System.IO.IsolatedStorage.IsolatedStorageScope.Domain | System.IO.IsolatedStorage.IsolatedStorageScope.Assembly, null, null);

            // configure SupportabilityFacade logging
            SupportabilityFacade.Instance.ClientLogManager.SetLogLevel(ClientLogLevel.Info);
            SupportabilityFacade.Instance.ClientLogManager.SetLogDestination(ClientLogDestinations.FileSystem | ClientLogDestinations.Console);
            logger = CommonLogger.CreateLogger("com.sap.SecureStore");
        }

        /// <summary>
        /// Sets only Id and the password-hash key; loading the index, setting the lock flag and
        /// building the cipher are left to the create, get and consistency-check paths.
        /// </summary>
        private DataVault(string vaultId)
        {
            this.Id = vaultId;
            keyVaultKeyId = CreateVaultKey(vaultId);
        }

        /// <summary>
        /// Creates with a fresh DataVaultPasswordPolicy; a null password makes the vault use a
        /// generated default password if the policy lets it through.
        /// </summary>
        public static Task<DataVault> CreateVaultAsync(string vaultId, string password)
        {
            return InternalCreateDataVaultAsync(vaultId, password, new DataVaultPasswordPolicy());
        }

        public static Task<DataVault> CreateVaultAsync(string vaultId, string password, DataVaultPasswordPolicy policy)
        {
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            return InternalCreateDataVaultAsync(vaultId, password, policy);
        }

        public static Task<DataVault> GetVaultAsync(string vaultId)
        {
            return InternalGetDataVaultAsync(vaultId);
        }

        /// <summary>
        /// Checking existence is not read-only: a vault directory whose index or value files cannot
        /// be read is deleted while checking.
        /// </summary>
        public static Task<bool> VaultExistsAsync(string vaultId)
        {
            return InternalVaultExistsAsync(vaultId);
        }
        /// <summary>
        /// Runs on the thread pool under the lifecycle gate. Any open instance of this vault must
        /// be disposed first, or InvalidOperationException is thrown.
        /// </summary>
        public static Task DeleteVaultAsync(string vaultId)
        {
            return Task.Run(async () =>
            {
                await lockObjectLifeCycle.WaitAsync();
                try
                {
                    await InternalDeleteVaultAsync(vaultId);
                }
                finally
                {
                    lockObjectLifeCycle.Release();
                }
            });
        }

        /// <summary>
        /// Directory name in the store: for vaults created here the Utilities.GetHash result of the
        /// caller's id, though a directory named by the raw id is also opened.
        /// </summary>
        public string Id { get; private set; }

        //
        // Summary:
        //     Gets or sets a value indicating whether the vault is locked.
        //
        // Returns:
        //     true if the vault is locked; otherwise, false.
        public bool IsLocked
        {
            // Relocks an unlocked vault only while the application is in the background. Example:
            // timeout 30 s, reset tick 100000, TickCount 131000 gives 31000 >= 30000, so it locks;
            // at 120000 it stays unlocked.
            get
            {
                CheckIfDisposed();

                if (!this.isLocked && !this.ApplicationActive)
                {
                    int resetTimeoutTick = this.InternalGetResetTimeoutTick();
                    uint lockTimeoutSeconds = this.GetLockTimeout();
                    if (lockTimeoutSeconds > 0)
                    {
                        if (Math.Abs(Environment.TickCount - resetTimeoutTick) >=
                            lockTimeoutSeconds * 1000
                        )
                        {
                            this.isLocked = true;
                        }
                    }
                    else
                    {
                        // timeout zero means: immediate lock
                        this.isLocked = true;
                    }
                }

                return this.isLocked;
            }
            private set
            {
                CheckIfDisposed();
                this.isLocked = value;
            }
        }

        /// <summary>
        /// Sets the flag only; the cipher stays in memory, but every value read or write checks
        /// IsLocked and throws Locked until UnlockAsync succeeds.
        /// </summary>
        public void Lock()
        {
            CheckIfDisposed();
            this.IsLocked = true;
        }

        /// <summary>
        /// Needs the current password, or null for a default-password vault; wrong attempts can
        /// count toward the policy's retry limit.
        /// </summary>
        public Task UnlockAsync(string password)
        {
            CheckIfDisposed();
            return InternalUnlockAsync(password);
        }


        /// <summary>
        /// Sets a first password on a default-password vault; on a vault that already has a
        /// password it changes nothing.
        /// </summary>
        public Task ChangePasswordAsync(string newPassword)
        {
            CheckIfDisposed();
            return InternalChangePasswordAsync(newPassword);
        }
        /// <summary>
        /// Checks the old password by hash, stores the new one (null returns to a default password
        /// if the policy allows) and re-encrypts every value under the new key.
        /// </summary>
        public Task ChangePasswordAsync(string password, string newPassword)
        {
            CheckIfDisposed();
            return InternalChangePasswordAsync(password, newPassword);
        }

        public bool IsDefaultPasswordUsed { get; private set; }

        /// <summary>
        /// Falls back to a new default policy when none was loaded from the index; this getter does
        /// not save that policy.
        /// </summary>
        public DataVaultPasswordPolicy PasswordPolicy
        {
            get
            {
                CheckIfDisposed();
                if (passwordPolicy == null)
                {
                    passwordPolicy = new DataVaultPasswordPolicy();
                }
                return passwordPolicy;
            }
        }

        /// <summary>
        /// Requires an unlocked vault; a null policy is replaced with a default one before it is
        /// saved.
        /// </summary>
        public Task SetPasswordPolicyAsync(DataVaultPasswordPolicy newPolicy)
        {
            CheckIfDisposed();
            return InternalSetPasswordPolicyAsync(newPolicy);
        }

        /// <summary>
        /// Setting ApplicationActive to true runs the background timeout check first, so time spent
        /// in the background can leave the vault locked on return.
        /// </summary>
        public void ApplicationWentIntoForeground()
        {
            CheckIfDisposed();
            this.ApplicationActive = true;
            Utilities.Log(ClientLogLevel.Info, string.Format("DataVault {0} went into foreground.", this.Id));
        }
        public void ApplicationWentIntoBackground()
        {
            CheckIfDisposed();
            this.ApplicationActive = false;
            Utilities.Log(ClientLogLevel.Info, string.Format("DataVault {0} went into background.", this.Id));
        }

        /// <summary>
        /// Returns the stored timeout in seconds, or the password policy's LockTimeout when none is
        /// stored.
        /// </summary>
        public uint GetLockTimeout()
        {
            CheckIfDisposed();
            return InternalGetLockTimeout();
        }


        public Task SetLockTimeoutAsync(uint timeoutInSeconds)
        {
            CheckIfDisposed();
            return InternalSetLockTimeoutAsync(timeoutInSeconds);
        }

        /// <summary>
        /// Lists user entries only: the password, policy, timeout, tick, retry, salt,
        /// default-password and DES entries are filtered out by key. Throws Locked while the vault
        /// is locked.
        /// </summary>
        public IReadOnlyList<DataName> DataNames
        {
            get
            {
                CheckIfDisposed();
                if (IsLocked)
                {
                    Utilities.Log(ClientLogLevel.Error, "Locked. Id: " + this.Id);
                    throw new DataVaultException(DataVaultExceptionType.Locked) { };
                }
                return references
                        .Where(kv=> kv.Key != keyVaultKeyId && kv.Key != GetKeySaltForVault(this.Id)
                                        && kv.Key != GetKeyDefaultKeyForVault(this.Id) && kv.Key != keyEncryptIV 
                                        && kv.Key != keyEncryptPassword && kv.Key != keyPasswordPolicyKey
                                        && kv.Key != keyTimeoutInSeconds && kv.Key != keyResetTimeoutTick 
                                        && kv.Key != keyRetryCount)
                        .Select(kv => new DataName { Name = kv.Key, Type = kv.Value.Type }).ToList();
            }
        }


        public Task ResetLockTimeoutAsync()
        {
            CheckIfDisposed();
            return InternalResetLockTimeoutAsync();
        }

        /// <summary>
        /// Runs under the lifecycle gate. The directory is created before any file is written, the
        /// instance starts unlocked because SetPasswordPolicyAsync rejects a locked vault, and the
        /// salt and, for a null password, the default password are saved into the index before the
        /// password entry. Registration happens only after every write succeeds.
        /// </summary>
        private static async Task<DataVault> InternalCreateDataVaultAsync(string vaultId, string password, DataVaultPasswordPolicy passwordPolicy)
        {
            await lockObjectLifeCycle.WaitAsync();
            try
            {
                // Checks both the raw and hashed forms of the id, so a vault stored under either
                // blocks creation.
                if (await VaultExistsAsync(vaultId))
                {
                    Utilities.Log(ClientLogLevel.Error, "DataVault VaultAlreadyExists. ID: " + vaultId);
                    throw new DataVaultException(DataVaultExceptionType.VaultAlreadyExists);
                }
                DataVault.ValidatePassword(password, passwordPolicy);

                // From here on the hashed id is the directory name, the instance Id and the
                // registry key.
                vaultId = Utilities.GetHash(vaultId);

                await Task.Run(() =>
                {
                    IsolatedStorageFile store = isolatedStorage;
                    if (store.DirectoryExists(vaultId))
                    {
                        Utilities.Log(ClientLogLevel.Error, "DataVault AlreadyExists. Id: " + vaultId);

                        throw new DataVaultException(DataVaultExceptionType.VaultAlreadyExists);
                    }

                    store.CreateDirectory(vaultId);

                    return;
                });

                // Starts unlocked so the policy and password writes below pass their lock checks.
                DataVault newVault = new DataVault(vaultId) { IsLocked = false, IsDefaultPasswordUsed = password == null };

                // The salt call runs first and saves a new GUID salt into the index; a null
                // password then makes InitEncryptionAsync generate and save a default password
                // too.
                newVault.aes = await newVault.InitEncryptionAsync(password, await newVault.GetSaltAsync());

                // The plaintext is no longer needed once the cipher exists; only its hash, or
                // defaultPasswordHash for no password, is stored.
                password = password == null ? DataVault.defaultPasswordHash : GetHashOfString(password);

                await newVault.SetPasswordPolicyAsync(passwordPolicy);
                
                // An ItemInfo argument is stored directly as an index entry, so the hash lives in
                // the index, not in a value file.
                await newVault.InternalStoreReferenceAndDataAsync<ItemInfo>(newVault.keyVaultKeyId, new ItemInfo { Reference = password, Type = DataType.String });
                await newVault.InternalResetLockTimeoutAsync();
                
                dataVaults.Add(vaultId, newVault);

                return newVault;
            }
            finally
            {
                lockObjectLifeCycle.Release();
            }
        }

        /// <summary>
        /// Only the background-to-foreground transition triggers CheckLockedState, and it runs
        /// before the field becomes true so the getter still applies the timeout.
        /// </summary>
        internal bool ApplicationActive
        {
            get
            {
                return this.applicationActive;
            }
            set
            {
                if (!this.applicationActive && value)
                {
                    this.CheckLockedState();
                }
                this.applicationActive = value;
            }
        }

        /// <summary>
        /// Reads IsLocked for its side effect: the getter may switch the vault to locked.
        /// </summary>
        private void CheckLockedState()
        {
            bool locked = this.IsLocked;
            Utilities.Log(ClientLogLevel.Debug, "ApplicationWentIntoForeground, datavault state: " + (locked ? "locked" : "unlocked"));
        }
        /// <summary>
        /// Returns null for null input, otherwise the MD5 of the UTF-8 bytes as lowercase hex: 16
        /// hash bytes give 32 characters, and a byte 0x0F becomes "0f". Because null maps to null,
        /// a null password never matches a stored hash.
        /// </summary>
        private static string GetHashOfString(string stringToHash)
        {
            if (stringToHash == null)
            {
                return null;
            }

            using (MD5 md5 = MD5.Create())
            {
                byte[] hashBytes;
                {
                    char[] chars = stringToHash.ToCharArray();
                    byte[] bytes = Encoding.UTF8.GetBytes(chars);
                    hashBytes = md5.ComputeHash(bytes);
                }

                StringBuilder sb = new StringBuilder(hashBytes.Length * 2);

                foreach (byte item in hashBytes)
                {
                    sb.Append(item.ToString("x2"));
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Example: vault id "abc" gives "abc_" followed by keyDefaultVaultKeyId.
        /// </summary>
        private static string CreateVaultKey(string vaultId)
        {
            return vaultId + '_' + keyDefaultVaultKeyId;
        }
        /// <summary>
        /// Refuses while an instance is registered under the raw or hashed id. calculateId false is
        /// for callers already holding the directory name. Later failures, including a missing
        /// vault, are rethrown as DataVaultException of type Unknown.
        /// </summary>
        private static async Task InternalDeleteVaultAsync(string vaultId, bool calculateId = true)
        {
            if (dataVaults.ContainsKey(vaultId) || dataVaults.ContainsKey(Utilities.GetHash(vaultId)))
            {

                throw new InvalidOperationException(String.Format("DataVault instances with vaultId {0} have to be disposed before deletion.", vaultId));
            }
            try
            {
                if (calculateId)
                {
                    vaultId = await GetRealExistingVaultIdAsync(vaultId);
                }

                // Declared null first so the lambda can call itself by name.
                Action<string> DeleteRecursively = null;

                // Depth first: subdirectories, then files, then the directory itself, since
                // IsolatedStorageFile.DeleteDirectory only removes empty directories.
                DeleteRecursively = rootDirectoryName =>
                {
                    string pattern = Path.Combine(rootDirectoryName, "*.*");
                    foreach (var directoryName in isolatedStorage.GetDirectoryNames(pattern))
                    {
                        var fullname = Path.Combine(rootDirectoryName, directoryName);
                        DeleteRecursively(fullname);
                    }
                    foreach (var fileName in isolatedStorage.GetFileNames(pattern))
                    {
                        isolatedStorage.DeleteFile(Path.Combine(rootDirectoryName, fileName));
                    }
                    isolatedStorage.DeleteDirectory(rootDirectoryName);

                    return;
                };

                DeleteRecursively(vaultId);

                dataVaults.Remove(vaultId);
            }
            catch (Exception e)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Unknown Exception. " + e.Message + " ID:" + vaultId);
                throw new DataVaultException(DataVaultExceptionType.Unknown, e.Message);
            }
        }

        /// <summary>
        /// Prefers the hashed form. Example: for "myVault" the directory GetHash("myVault") is used
        /// if it exists and is consistent, else "myVault" itself; if neither qualifies
        /// VaultDoesNotExist is thrown. Each probe may delete an inconsistent directory.
        /// </summary>
        private static async Task<string> GetRealExistingVaultIdAsync(string vaultId)
        {
            string hash = Utilities.GetHash(vaultId);
            vaultId = await InternalVaultExistsRawAsync(hash) 
                            ? hash 
                            : await InternalVaultExistsRawAsync(vaultId) ? vaultId : null;
            if (vaultId == null)
            {
                Utilities.Log(ClientLogLevel.Error, "VaultDoesNotExist. ID: " + vaultId);
                throw new DataVaultException(DataVaultExceptionType.VaultDoesNotExist);
            }

            return vaultId;
        }

        /// <summary>
        /// Under the lifecycle gate, checks existence, resolves the directory name, then returns
        /// the registered instance or loads a new one.
        /// </summary>
        private static async Task<DataVault> InternalGetDataVaultAsync(string vaultId)
        {
            await lockObjectLifeCycle.WaitAsync();
            try
            {
                if (!await VaultExistsAsync(vaultId))
                {
                    Utilities.Log(ClientLogLevel.Error, "VaultDoesNotExist. ID: " + vaultId);
                    throw new DataVaultException(DataVaultExceptionType.VaultDoesNotExist);
                }

                vaultId = await GetRealExistingVaultIdAsync(vaultId);

                return await InternalGetDataVaultRawAsync(vaultId);
            }
            finally
            {
                lockObjectLifeCycle.Release();
            }
        }

        /// <summary>
        /// A registered instance is returned as is, locked or not. A new one starts locked, loads
        /// the ProtectedData-only index without a password, moves a password entry found under the
        /// bare key, and sets IsDefaultPasswordUsed. Any failure, including a missing password
        /// entry, becomes IoReadError.
        /// </summary>
        private static async Task<DataVault> InternalGetDataVaultRawAsync(string vaultId)
        {
            DataVault vault = null;
            if (dataVaults.TryGetValue(vaultId, out vault))
            {
                return vault;
            }

            vault = new DataVault(vaultId) { IsLocked = true };

            try
            {
                await vault.RestoreReferencesAsync();
                await vault.MigrateOldCredentialsAsync();

                vault.IsDefaultPasswordUsed = vault.references[vault.keyVaultKeyId].Reference == DataVault.defaultPasswordHash;

                dataVaults.Add(vaultId, vault);

                return vault;
            }
            catch (Exception e)
            {
                Utilities.Log(ClientLogLevel.Error, "IoReadError: " + e.Message + " ID: " + vaultId);
                throw new DataVaultException(DataVaultExceptionType.IoReadError, e.Message);
            }
        }
        /// <summary>
        /// Runs after unlock. A leftover file named vault is parsed, this vault's salt and
        /// default-password entries are added, each value is rewritten with both layers, the index
        /// is saved as datavault, and the old file and replica are deleted. Returns false when no
        /// vault file exists.
        /// </summary>
        private async Task<bool> InternalMigrateOldDatavaultAsync()
        {
            bool migrated = false;

            string oldVaultPath = System.IO.Path.Combine(this.Id, "vault");
            try
            {
                using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile(
                    oldVaultPath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read)
                )
                {
                    byte[] encryptedData = new byte[fileStream.Length];
                    await fileStream.ReadAsync(encryptedData, 0, encryptedData.Length);

                    byte[] data = await this.InternalDecryptDataAsync(encryptedData, EncryptionLevel.Level1);
                    Dictionary<string, ItemInfo> migrationReferences = new Dictionary<string, ItemInfo>();

                    InternalParseReferences(data, out migrationReferences);
                    ItemInfo infoSalt = null;
                    this.references.TryGetValue(GetKeySaltForVault(Id), out infoSalt);
                    if (infoSalt != null)
                    {
                        migrationReferences.Add(GetKeySaltForVault(Id), infoSalt);
                    }
                    ItemInfo infoDefaultKey = null;
                    this.references.TryGetValue(GetKeyDefaultKeyForVault(Id), out infoDefaultKey);
                    if (infoDefaultKey != null)
                    {
                        migrationReferences.Add(GetKeyDefaultKeyForVault(Id), infoDefaultKey);
                    }

                    // Level1 as the source level: values listed in this index are read through
                    // ProtectedData only, then rewritten with both layers by the set methods.
                    await this.ReEncryptDataAsync(migrationReferences, EncryptionLevel.Level1);
                    await this.SaveReferencesToFileAsync();
                }
                isolatedStorage.DeleteFile(oldVaultPath);
                isolatedStorage.DeleteFile(oldVaultPath + replicateSuffix);

                migrated = true;
            }
            catch (FileNotFoundException)
            {

            }
            return migrated;
        }

        /// <summary>
        /// Replaces the index with a copy of migrationReferences, then reads each user value and
        /// writes it back. With oldSalt set, each item is read with the old-password cipher and
        /// written with the new one; with no salts, this.aes does both. The first failure is thrown
        /// as IoWriteError only when newSalt is set; otherwise failures are dropped.
        /// </summary>
        private async Task ReEncryptDataAsync(Dictionary<string, ItemInfo> migrationReferences, EncryptionLevel sourceEncryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2, string oldPassword = null, string oldSalt = null, string newPassword = null, string newSalt = null)
        {
            // Internal entries carry settings in Reference instead of naming a value file, so they
            // are skipped.
            Func<KeyValuePair<string, ItemInfo>, bool> IsSpecialItemInfo = kv => kv.Key == keyPasswordPolicyKey || kv.Key == keyResetTimeoutTick || kv.Key == keyRetryCount
                                                                    || kv.Key == keyTimeoutInSeconds || kv.Key == GetKeySaltForVault(Id) || kv.Key == keyVaultKeyId
                                                                    || kv.Key == keyEncryptIV || kv.Key == keyEncryptPassword || kv.Key == GetKeyDefaultKeyForVault(Id);

            // The loop iterates migrationReferences while the set helpers write to
            // this.references, so the two maps must be separate objects.
            this.references = migrationReferences.ToDictionary(kv=>kv.Key, kv=>kv.Value.DeepCopy());

            
            AesManaged oldAes = null;
            AesManaged newAes = null;
            if (oldSalt != null)
            {
                // A null password here means the stored default password, through
                // InitEncryptionAsync.
                oldAes = await InitEncryptionAsync(oldPassword, oldSalt);
            }
            if (newSalt != null)
            {
                newAes = await InitEncryptionAsync(newPassword, newSalt);
            }

            Exception reEncryptError = null;
            foreach (var kv in migrationReferences.Where(kv => !IsSpecialItemInfo(kv)))
            {

                if (oldSalt != null)
                {
                    this.aes = oldAes;
                }
                else if (newSalt != null)
                {
                    this.aes = newAes;
                }

                try
                {
                    switch (kv.Value.Type)
                    {
                        case DataType.String:

                            string value = await this.InternalGetStringAsync(kv.Key, sourceEncryptionLevel);
                            {
                                if (oldSalt != null)
                                {
                                    this.aes = newAes;
                                }
                                await this.InternalSetStringAsync(kv.Key, value);
                            }
                            break;
                        case DataType.Binary:

                            byte[] bytes = await this.InternalGetValueAsync(kv.Key, sourceEncryptionLevel);
                            {
                                if (oldSalt != null)
                                {
                                    this.aes = newAes;
                                }
                                await this.InternalSetValueAsync(kv.Key, bytes.ToArray());
                            }

                            break;


                    }
                }
                catch (Exception e)
                {
                    // Keeps going after a failure so one unreadable value does not stop the rest;
                    // only the first exception is reported.
                    reEncryptError = reEncryptError ?? e;
                }
            }
            // Leaves the new cipher in place for later reads and writes, even if the list had no
            // user values.
            if (newSalt != null)
            {
                this.aes = newAes;
            }
            if (reEncryptError != null && newSalt != null)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault IoWriteError Exception. " + reEncryptError.Message + " ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.IoWriteError, reEncryptError.Message);
            }
        }
            
        /// <summary>
        /// Prefers datavault, falling back to the file named vault, and decrypts only the
        /// ProtectedData layer. The policy is rebuilt from its entry's UTF-8 text. A missing file
        /// is ignored and the current map kept.
        /// </summary>
        private async Task RestoreReferencesAsync()
        {
            try
            {
                string path = Path.Combine(this.Id, "datavault");
                if (!isolatedStorage.FileExists(path))
                {
                    path = Path.Combine(this.Id, "vault");
                }

                using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile(
                            path,
                            FileMode.Open,
                            FileAccess.Read,
                            FileShare.Read)
                    )
                {
                    byte[] encryptedData = new byte[fileStream.Length];
                    await fileStream.ReadAsync(encryptedData, 0, encryptedData.Length);

                    byte[] data = await this.InternalDecryptDataAsync(encryptedData, EncryptionLevel.Level1);
                    {

                        this.references = new Dictionary<string, ItemInfo>();
                        this.InternalParseReferences(data, out this.references);
                    }

                }
                ItemInfo info = null;
                if (references.TryGetValue(keyPasswordPolicyKey, out info))
                {
                    passwordPolicy = DataVaultPasswordPolicy.Deserialize(Encoding.UTF8.GetBytes(info.Reference.ToCharArray()));
                }
            }
            catch (FileNotFoundException)
            {

            }
        }

        /// <summary>
        /// Expects &lt;kvs&gt; with one child per entry holding &lt;k&gt;, &lt;v&gt; and &lt;t&gt;,
        /// where t is the DataType's number:
        /// &lt;kv&gt;&lt;k&gt;name&lt;/k&gt;&lt;v&gt;g&lt;/v&gt;&lt;t&gt;1&lt;/t&gt;&lt;/kv&gt;
        /// adds name -&gt; {g, (DataType)1}. A repeated key throws from Dictionary.Add; a missing
        /// child element throws NullReferenceException.
        /// </summary>
        private void InternalParseReferences(byte[] data, out Dictionary<string, ItemInfo> references)
        {
            references = new Dictionary<string, ItemInfo>();
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    XDocument xd = XDocument.Load(ms);

                    foreach (XElement kvs in xd.Elements("kvs").Elements())
                    {
                        string referenceString = kvs.Element("v").Value;
                        string keyString = kvs.Element("k").Value;
                        string typeString = kvs.Element("t").Value;

                        references.Add(keyString, new ItemInfo() { Reference = referenceString, Type = (DataType)int.Parse(typeString) });
                    }
                }
            }
        }

        /// <summary>
        /// A null id throws InvalidArg. Checks the hashed form first and the raw id only if that
        /// fails; each check needs the directory and consistent content.
        /// </summary>
        private static async Task<bool> InternalVaultExistsAsync(string vaultId)
        {
            if (vaultId == null)
            {
                Utilities.Log(ClientLogLevel.Error, "InvalidArg Exception. ID: " + vaultId);
                throw new DataVaultException(DataVaultExceptionType.InvalidArg);
            }
            string hash = Utilities.GetHash(vaultId);
            return await InternalVaultExistsRawAsync(hash) || await InternalVaultExistsRawAsync(vaultId);
        }

        /// <summary>
        /// Wraps the directory test and consistency check in Task.Run so the storage calls stay off
        /// the caller's thread.
        /// </summary>
        private static async Task<bool> InternalVaultExistsRawAsync(string vaultId)
        {
            return await Task.Run(async () =>
                {
                    if (isolatedStorage.DirectoryExists(vaultId))
                    {
                        return await IsFolderContentConsistent(vaultId);
                    }

                    return false;
                }
            );
        }

        /// <summary>
        /// Loads the index into a throwaway, unregistered instance. Consistent means a password
        /// entry exists; with datavault present, a salt entry and, for a default-password vault, a
        /// default-password entry exist; and every user value's file or replica can be read.
        /// Example: one value missing both copies makes the read throw, so the probe is disposed
        /// and the whole directory deleted.
        /// </summary>
        private static async Task<bool> IsFolderContentConsistent(string vaultId)
        {
            DataVault testVault = null;
            bool isConsistent = true;
            try
            {
                testVault = new DataVault(vaultId);
                await testVault.RestoreReferencesAsync();

                // A missing password entry throws KeyNotFoundException here, which the outer catch
                // turns into inconsistent.
                testVault.IsDefaultPasswordUsed = testVault.references[testVault.keyVaultKeyId].Reference == DataVault.defaultPasswordHash;

                string path = Path.Combine(vaultId, "datavault");
                if (isolatedStorage.FileExists(path))
                {
                    if(!testVault.references.ContainsKey(GetKeySaltForVault(vaultId)) || testVault.IsDefaultPasswordUsed && !testVault.references.ContainsKey(GetKeyDefaultKeyForVault(vaultId)))
                    {
                        isConsistent = false;
                    }
                }
                if (isConsistent)
                {
                    Func<KeyValuePair<string, ItemInfo>, bool> IsSpecialItemInfo = kv => kv.Key == keyPasswordPolicyKey || kv.Key == keyResetTimeoutTick
                        || kv.Key == keyRetryCount || kv.Key == keyTimeoutInSeconds || kv.Key == GetKeySaltForVault(vaultId) || kv.Key == GetKeyDefaultKeyForVault(vaultId)
                                                                    || kv.Key == testVault.keyVaultKeyId || kv.Key == keyEncryptIV || kv.Key == keyEncryptPassword;

                    foreach (var kv in testVault.references.Where(kv => !IsSpecialItemInfo(kv)))
                    {
                        try
                        {
                            // Only reads the encrypted bytes; nothing is decrypted, so a wrong key
                            // does not make the folder inconsistent.
                            var data = await testVault.GetEncryptedDataFromFileAndReplicatedAsync(kv.Value.Reference);
                            if (data == null)
                            {
                                isConsistent = false;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            isConsistent = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                isConsistent = false;
            }
            if (!isConsistent && testVault != null)
            {
                testVault.Dispose();
                // calculateId false: vaultId is already the directory name, and resolving it again
                // would rerun this check.
                await InternalDeleteVaultAsync(vaultId, false);
            }
            return isConsistent;
        }

        /// <summary>
        /// A real-password vault needs a matching hash; a wrong non-null password counts against
        /// the retry limit, null does not. A default-password vault accepts only null. On success
        /// the vault unlocks, the cipher is rebuilt, a leftover vault file is migrated, the
        /// countdown restarts and the retry count is reset.
        /// </summary>
        private async Task InternalUnlockAsync(string password)
        {
            if (!this.IsDefaultPasswordUsed)
            {
                if (this.references[this.keyVaultKeyId].Reference != GetHashOfString(password))
                {
                    if (password != null)
                    {
                        await this.DecrementRemainingRetriesAsync();
                    }
                    Utilities.Log(ClientLogLevel.Error, "InvalidPassword Exception. ID: " + Id);
                    throw new DataVaultException(DataVaultExceptionType.InvalidPassword);
                }
            }
            else if (password != null)
            {
                Utilities.Log(ClientLogLevel.Error, "InvalidPassword Exception. ID: " + this.Id);
                throw new DataVaultException(DataVaultExceptionType.InvalidPassword);
            }

            // Unlocks before migration because ReEncryptDataAsync reads through helpers that throw
            // Locked.
            this.IsLocked = false;

            this.aes = await this.InitEncryptionAsync(password, await this.GetSaltAsync());
            await this.InternalMigrateOldDatavaultAsync();
            await this.ResetLockTimeoutAsync();
            // uint.MaxValue marks the cache as not loaded, so the next wrong password reloads the
            // stored count.
            this.remainingRetryCount = uint.MaxValue;
            // Stores RetryLimit when the policy is enabled, else (uint)-1, which is uint.MaxValue:
            // limit 5 stores "5", disabled stores "4294967295".
            await this.SetNumberOfRetriesAsync((uint)(this.PasswordPolicy.IsEnabled ? (int)this.PasswordPolicy.RetryLimit : -1));


        }
        /// <summary>
        /// A password entry under the bare keyDefaultVaultKeyId is copied to this vault's
        /// keyVaultKeyId and the bare entry removed, saving the index after each step. Any failure
        /// becomes IoReadError.
        /// </summary>
        private async Task MigrateOldCredentialsAsync()
        {
            try
            {
                ItemInfo passwordHash = null;
                references.TryGetValue(keyDefaultVaultKeyId, out passwordHash);
                if (passwordHash != null)
                {
                    await this.InternalStoreReferenceAndDataAsync<ItemInfo>(keyVaultKeyId, passwordHash);
                    references.Remove(keyDefaultVaultKeyId);
                    await SaveReferencesToFileAsync();
                }
            }
            catch (Exception e)
            {
                Utilities.Log(ClientLogLevel.Error, "IoReadError: " + e.Message + " ID: " + keyVaultKeyId);
                throw new DataVaultException(DataVaultExceptionType.IoReadError, e.Message);
            }
        }

        /// <summary>
        /// A null password means the vault's default password, generated and saved on first use, so
        /// default-password vaults are still AES-keyed.
        /// </summary>
        private async Task<AesManaged> InitEncryptionAsync(string password, string salt)
        {
            AesManaged aes = null;
            this.InitAes(password ?? await this.GetDefaultPasswordAsync(), salt, out aes);
            return aes;
        }

        /// <summary>
        /// Sets the entry and saves the index; if saving fails, the key is dropped from memory, the
        /// file named by info.Reference is deleted if possible, and IoWriteError is thrown.
        /// </summary>
        private async Task AddReferenceAsync(string key, ItemInfo info)
        {
            this.references[key] = info;  // thread sensitiv
            Exception exception = null;
            try
            {
                await this.SaveReferencesToFileAsync();
            }
            catch (Exception e)
            {
                this.references.Remove(key);
                exception = e;
            }

            if (exception != null)
            {
                await this.DeleteValueFromFileAsync(info);
                Utilities.Log(ClientLogLevel.Error, "IoWriteError Exception. " + exception.Message + " ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.IoWriteError, exception.Message);
            }
        }
        /// <summary>
        /// Writes the index as XML, e.g.
        /// &lt;kvs&gt;&lt;kv&gt;&lt;k&gt;key&lt;/k&gt;&lt;v&gt;reference&lt;/v&gt;&lt;t&gt;1&lt;/t&gt;&lt;/kv&gt;&lt;/kvs&gt;,
        /// encrypted with the ProtectedData layer only so it can be read before unlock;
        /// InternalParseReferences reads the same shape.
        /// </summary>
        private async Task SaveReferencesToFileAsync()
        {
            string serializedReferences =
                new XDocument(
                    new XElement("kvs",
                        from kv in this.references
                        select
                            new XElement("kv",
                                new XElement("k", kv.Key),
                                new XElement("v", kv.Value.Reference),
                                new XElement("t", (int)kv.Value.Type)
                            )
                            )
                ).ToString();

            // Goes through the replicate path, so datavault and its replica are rewritten on every
            // index change.
            await this.EncryptDataToFileAndReplicateAsync(Encoding.UTF8.GetBytes(serializedReferences), Path.Combine(this.Id, "datavault"), DataVault.EncryptionLevel.Level1);
        }
        /// <summary>
        /// Deletes the file named by info.Reference in the vault directory; returns false instead
        /// of throwing on any failure, so callers can ignore a file that is already gone.
        /// </summary>
        private async Task<bool> DeleteValueFromFileAsync(ItemInfo info)
        {
            string fileName = Path.Combine(this.Id, info.Reference);
            try
            {
                await Task.Run(() =>
                {
                    isolatedStorage.DeleteFile(fileName);
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The encryptionLevel parameter lets ReEncryptDataAsync read values that carry only the
        /// ProtectedData layer.
        /// </summary>
        private Task<string> InternalGetStringAsync(string key, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            return this.InternalGenericGetValueAsync<string>(key, "string",
                data => Encoding.UTF8.GetString(data, 0, data.Length), encryptionLevel);
        }

        /// <summary>
        /// UTF-8 encodes the value; a null string is rejected as InvalidArg by the generic setter.
        /// </summary>
        private Task InternalSetStringAsync(string key, string stringValue)
        {
            return this.InternalGenericSetValueAsync(key, stringValue, DataType.String, value => Encoding.UTF8.GetBytes(value));
        }

        private async Task<byte[]> InternalGetValueAsync(string key, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            return await this.InternalGenericGetValueAsync<byte[]>(key, "binary", data => data, encryptionLevel);
        }

        private async Task InternalSetValueAsync(string key, [ReadOnlyArray] byte[] binaryValue)
        {
            await this.InternalGenericSetValueAsync(key, binaryValue, DataType.Binary, data => data);
        }

        /// <summary>
        /// Throws Locked first; then checks the raw index, so the names of internal entries also
        /// report true.
        /// </summary>
        private bool InternalIsKeyExisting(string key)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            ItemInfo info = new ItemInfo();

            return references.TryGetValue(key, out info);
        }
        /// <summary>
        /// Produces a ProtectedData blob wrapping AES ciphertext of the UTF-8 text;
        /// DecryptStringAsync with the default level reverses it.
        /// </summary>
        private async Task<byte[]> InternalEncryptStringAsync(string dataToEncrypt)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }

            return await this.InternalEncryptDataAsync(Encoding.UTF8.GetBytes(dataToEncrypt), EncryptionLevel.Level1 | EncryptionLevel.Level2);
            
        }
        /// <summary>
        /// Derives the key and IV from one Rfc2898DeriveBytes stream over the password and UTF-8
        /// salt: the first KeySize / 8 bytes (32 for AesManaged's default 256-bit key), then
        /// BlockSize / 8 (16). The same password and salt always give the same pair, so later
        /// sessions can read earlier data.
        /// </summary>
        private void InitAes(string password, string salt, out AesManaged aes)
        {
            aes = new AesManaged();

            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(salt));

            aes.Key = deriveBytes.GetBytes(aes.KeySize / 8);
            aes.IV = deriveBytes.GetBytes(aes.BlockSize / 8);
        }

        /// <summary>
        /// AES first with this.aes, then ProtectedData for the current user; either layer is
        /// skipped when its flag is missing. Example: 10 bytes become one padded 16-byte AES block
        /// before the ProtectedData wrap.
        /// </summary>
        private async Task<byte[]> InternalEncryptDataAsync(byte[] dataToEncrypt, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            byte[] data = dataToEncrypt;
            if ((encryptionLevel & EncryptionLevel.Level2) == EncryptionLevel.Level2)
            {
                using (MemoryStream encryptionStream = new MemoryStream())
                using (CryptoStream encryptor = new CryptoStream(encryptionStream, this.aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    encryptor.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                    // Closing the CryptoStream writes the final padded block; reading the
                    // MemoryStream before this would lose it.
                    encryptor.Close();
                    data = encryptionStream.ToArray();

                }

            }
            if ((encryptionLevel & EncryptionLevel.Level1) == EncryptionLevel.Level1)
            {
                data = await Task.FromResult(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));

            }
            return data;
        }

        /// <summary>
        /// Level1 is the ProtectedData layer and Level2 the AES layer; Level1 | Level2 = 3 means
        /// both.
        /// </summary>
        [Flags]
        private enum EncryptionLevel { Level1 = 1, Level2 = 2 }

        /// <summary>
        /// Undoes the layers in reverse: ProtectedData first, then AES with this.aes. The level
        /// must match how the data was written; Level1 alone suits the index, and data from
        /// EncryptStringAsync needs both.
        /// </summary>
        private async Task<byte[]> InternalDecryptDataAsync(byte[] dataToDecrypt, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            byte[] data = dataToDecrypt;
            if ((encryptionLevel & EncryptionLevel.Level1) == EncryptionLevel.Level1)
            {
                data = await Task.FromResult(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
            }
            if ((encryptionLevel & EncryptionLevel.Level2) == EncryptionLevel.Level2)
            {
                using (MemoryStream decryptionStream = new MemoryStream())
                using (CryptoStream decryptor = new CryptoStream(decryptionStream, this.aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    decryptor.Write(data, 0, data.Length);
                    decryptor.Close();
                    data = decryptionStream.ToArray();
                }
            }
            return data;
        }

        /// <summary>
        /// Writes one frame per chunk: a 12-byte header whose first 4 bytes hold the encrypted
        /// length from BitConverter, the other 8 zero, then the chunk with both layers. Example:
        /// 2.5 MiB read in full chunks gives frames for 1 MiB, 1 MiB and 0.5 MiB. The output is
        /// rewound at the end, so it must support Seek.
        /// </summary>
        private async Task InternalEncryptStreamAsync(Stream inputStream, Stream outputStream)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            if (inputStream == null)
            {
                throw new ArgumentException("inputStream cannot be null or empty.");
            }
            if (outputStream == null)
            {
                throw new ArgumentException("outputStream cannot be null or empty.");
            }
            if (!inputStream.CanRead)
            {
                Utilities.Log(ClientLogLevel.Error, "inputStreamNotOpen. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.InputStreamNotOpen);
            }
            if (!outputStream.CanWrite)
            {
                Utilities.Log(ClientLogLevel.Error, "ouputStreamNotOpen. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.OutputStreamNotOpen);
            }
            byte[] readBytes = new byte[chunkSize];
            int numBytesRead;

            while ((numBytesRead = await inputStream.ReadAsync(readBytes, 0, chunkSize)) > 0)
            {
                // A short read, at the end or midway, is cut to its real length so no stale bytes
                // are encrypted; its frame still decodes since every frame records its own length.
                if (numBytesRead < readBytes.Length)
                {
                    byte[] tmp = new byte[numBytesRead];
                    Array.Copy(readBytes, tmp, numBytesRead);
                    readBytes = tmp;
                }
                byte[] encryptedChunk = await InternalEncryptDataAsync(readBytes, EncryptionLevel.Level1 | EncryptionLevel.Level2);

                byte[] header = new byte[12];
                byte[] chunskLength = BitConverter.GetBytes(encryptedChunk.Length);
                Array.Copy(chunskLength, header, chunskLength.Length);

                byte[] dataToWrite = new byte[12 + encryptedChunk.Length];
                Array.Copy(header, dataToWrite, header.Length);
                Array.Copy(encryptedChunk, 0, dataToWrite, 12, encryptedChunk.Length);

                await outputStream.WriteAsync(dataToWrite, 0, dataToWrite.Length);
                await outputStream.FlushAsync();
                // A new full buffer, because readBytes may have been replaced by a shorter copy.
                readBytes = new byte[chunkSize];
            }

            outputStream.Seek(0, SeekOrigin.Begin);

        }
        /// <summary>
        /// Two formats: with both levels it reads the frames written by InternalEncryptStreamAsync;
        /// with Level1 alone it decrypts one DES stream keyed from index text. Any other level
        /// leaves the output untouched. The output stream is rewound when done.
        /// </summary>
        private async Task InternalDecryptStreamAsync(Stream inputStream, Stream outputStream, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            if (inputStream == null)
            {
                throw new ArgumentException("inputStream cannot be null or empty.");
            }
            if (outputStream == null)
            {
                throw new ArgumentException("outputStream cannot be null or empty.");
            }
            if (!inputStream.CanRead)
            {
                Utilities.Log(ClientLogLevel.Error, "inputStreamNotOpen. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.InputStreamNotOpen);
            }
            if (!outputStream.CanWrite)
            {
                Utilities.Log(ClientLogLevel.Error, "ouputStreamNotOpen. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.OutputStreamNotOpen);
            }

            if (encryptionLevel == (EncryptionLevel.Level1 | EncryptionLevel.Level2))
            {
                byte[] headerBytes = new byte[12];
                // Each loop reads one header, takes the Int32 length from its first 4 bytes, reads
                // that many bytes and decrypts them with both layers; a read of 0 ends the loop.
                while (await inputStream.ReadAsync(headerBytes, 0, headerBytes.Length) > 0)
                {
                    int chunkLength = BitConverter.ToInt32(headerBytes, 0);
                    byte[] dataToDecode = new byte[chunkLength];
                    await inputStream.ReadAsync(dataToDecode, 0, chunkLength);
                    byte[] decryptedData = await InternalDecryptDataAsync(dataToDecode, EncryptionLevel.Level1 | EncryptionLevel.Level2);
                    await outputStream.WriteAsync(decryptedData, 0, decryptedData.Length);
                    await outputStream.FlushAsync();
                    headerBytes = new byte[12];
                }
                outputStream.Seek(0, SeekOrigin.Begin);
            }
            else if (encryptionLevel == EncryptionLevel.Level1)
            {
                // DES takes an 8-byte key and an 8-byte IV, so the stored key and IV text must
                // each be 8 ASCII characters for these assignments to succeed.
                DESCryptoServiceProvider TDESalg = new DESCryptoServiceProvider();
                string password = InternalGetEncryptPassword();
                string salt = InternalGetEncryptIV();


                TDESalg.Key = Encoding.ASCII.GetBytes(password);
                TDESalg.IV = Encoding.ASCII.GetBytes(salt);
                using (CryptoStream cryptoStream = new CryptoStream(inputStream, TDESalg.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    byte[] buffer = new byte[32768];
                    int bytesRead;

                    while ((bytesRead = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outputStream.Write(buffer, 0, bytesRead);
                    }

                    outputStream.Seek(0, SeekOrigin.Begin);
                }
            }

        }

        private async Task<string> InternalDecryptStringAsync(byte[] dataToDecrypt, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }

            byte[] decryptedBytes = await this.InternalDecryptDataAsync(dataToDecrypt, encryptionLevel);
            return Encoding.UTF8.GetString(decryptedBytes);
        }

        public Task<byte[]> EncryptStringAsync(string dataToEncrypt)
        {
            return InternalEncryptStringAsync(dataToEncrypt);
        }
        public Task<string> DecryptStringAsync(byte[] dataToDecrypt)
        {
            return InternalDecryptStringAsync(dataToDecrypt);
        }

        /// <summary>
        /// The int is cast straight to EncryptionLevel: pass EncryptionLevel1 (1) for
        /// ProtectedData-only data or EncryptionLevel2 (3) for both layers.
        /// </summary>
        public Task<string> DecryptStringAsync(byte[] dataToEncrypt, int encryptionLevel)
        {
            return InternalDecryptStringAsync(dataToEncrypt, (EncryptionLevel)encryptionLevel);
        }


        public Task EncryptStreamAsync(Stream inputStream, Stream outputStream)
        {
            return InternalEncryptStreamAsync(inputStream, outputStream);
        }

        

        public Task DecryptStreamAsync(Stream inputStream, Stream outputStream)
        {
            return InternalDecryptStreamAsync(inputStream, outputStream);
        }

        public Task DecryptStreamAsync(Stream inputStream, Stream outputStream, int encryptionLevel)
        {
            return InternalDecryptStreamAsync(inputStream, outputStream, (EncryptionLevel)encryptionLevel);
        }

        public Task<byte[]> GetValueAsync(string key)
        {
            CheckIfDisposed();
            return InternalGetValueAsync(key);
        }

        public Task SetValueAsync(string key, [ReadOnlyArray] byte[] binaryValue)
        {
            CheckIfDisposed();
            return InternalSetValueAsync(key, binaryValue);
        }

        public Task DeleteValueAsync(string key)
        {
            CheckIfDisposed();
            return InternalDeleteValueAsync(key);
        }

        public Task<string> GetStringAsync(string key)
        {
            CheckIfDisposed();
            return InternalGetStringAsync(key);
        }

        public Task SetStringAsync(string key, string stringValue)
        {
            CheckIfDisposed();
            return InternalSetStringAsync(key, stringValue);
        }

        public bool IsKeyExisting(string key)
        {
            CheckIfDisposed();
            return InternalIsKeyExisting(key);
        }

        /// <summary>
        /// Returns this vault's salt entry, or creates a new GUID string and saves the index at
        /// once so later sessions derive the same key. Changing an existing salt would make every
        /// stored value unreadable.
        /// </summary>
        private async Task<string> GetSaltAsync()
        {
            ItemInfo saltInfo = null;
            this.references.TryGetValue(GetKeySaltForVault(Id), out saltInfo);

            string salt;
            if (saltInfo != null)
            {
                // return existing salt
                salt = saltInfo.Reference;
            }
            else
            {
                // create and store new salt
                salt = Guid.NewGuid().ToString();
                saltInfo = new ItemInfo { Reference = salt };
                this.references[GetKeySaltForVault(Id)] = saltInfo;
                await this.SaveReferencesToFileAsync();
            }

            return salt;
        }

        /// <summary>
        /// Same pattern as GetSaltAsync for the default password, a GUID string kept in the index;
        /// the local named saltInfo holds the password entry.
        /// </summary>
        private async Task<string> GetDefaultPasswordAsync()
        {
            ItemInfo saltInfo = null;
            this.references.TryGetValue(GetKeyDefaultKeyForVault(Id), out saltInfo);

            string password;
            if (saltInfo != null)
            {
                // return existing default password
                password = saltInfo.Reference;
            }
            else
            {
                // create and store new default password
                password = Guid.NewGuid().ToString();
                saltInfo = new ItemInfo { Reference = password };
                this.references[GetKeyDefaultKeyForVault(Id)] = saltInfo;
                await this.SaveReferencesToFileAsync();
            }

            return password;
        }

        /// <summary>
        /// Checks in order: Locked, blank key, internal key names (reported as KeyDoesNotExist to
        /// keep them hidden), key absent from the index. The stored type is not compared, so a
        /// Binary value read as a string is decoded as UTF-8.
        /// </summary>
        private async Task<T> InternalGenericGetValueAsync<T>(string key, string typeName, Func<byte[], T> converter, EncryptionLevel encryptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            if (string.IsNullOrWhiteSpace(key))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault KeyIsNull Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.KeyIsNull);
            }
            if (key == keyVaultKeyId || key == keyPasswordPolicyKey || key == keyTimeoutInSeconds 
                                || key == keyResetTimeoutTick || key == keyRetryCount || key == GetKeyDefaultKeyForVault(Id) 
                                || key == GetKeySaltForVault(Id) || key == keyEncryptIV || key == keyEncryptPassword)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault KeyDoesNotExist Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.KeyDoesNotExist);
            }

            // must be a stored value
            ItemInfo info = null;
            if (!references.TryGetValue(key, out info))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault KeyDoesNotExist Exception: no " + typeName + " value exists with key \"" + key + "\" . ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.KeyDoesNotExist, "no " + typeName + " value exists with key \"" + key + "\"");
            }

            byte[] encryptedData = null;
            {
                encryptedData = await this.GetEncryptedDataFromFileAndReplicatedAsync(info.Reference);
            }

            if (encryptedData == null || encryptedData.Length == 0)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault IoReadError Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.IoReadError);
            }

            byte[] data = await this.InternalDecryptDataAsync(encryptedData, encryptionLevel);
            return converter(data);
        }

        /// <summary>
        /// Rejects a null value and internal key names with InvalidArg before the lock check, then
        /// stores under the per-vault gate.
        /// </summary>
        private async Task InternalGenericSetValueAsync<T>(string key, T valueToStore, DataType type, Func<T, byte[]> converter)
        {
            if (valueToStore == null)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault InvalidArg Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.InvalidArg);
            }
            
            if (key == keyVaultKeyId || key == keyPasswordPolicyKey || key == keyTimeoutInSeconds 
                                || key == keyResetTimeoutTick  || key == GetKeyDefaultKeyForVault(Id) 
                                || key == GetKeySaltForVault(Id) || key == keyEncryptIV || key == keyEncryptPassword)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault InvalidArg Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.InvalidArg);
            }
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            await this.InternalStoreReferenceAndDataAsync(key, valueToStore, type, converter);
        }

        /// <summary>
        /// Takes the per-vault gate. An ItemInfo argument becomes an index entry as given, with no
        /// value file; any other value is converted, encrypted with both layers, written with its
        /// replica to the file named by the entry's Reference, and then indexed. Example: a first
        /// SetStringAsync("k", "v") creates Reference g, a new GUID, and files g and its replica; a
        /// second call overwrites them.
        /// </summary>
        private async Task InternalStoreReferenceAndDataAsync<T>(string key, T valueToStore, DataType type = DataType.String, Func<T, byte[]> converter = null)
        {
            await lockObject.WaitAsync();
            try
            {
                if (string.IsNullOrWhiteSpace(key))
                {
                    Utilities.Log(ClientLogLevel.Error, "DataVault KeyIsNull Exception. ID: " + Id);
                    throw new DataVaultException(DataVaultExceptionType.KeyIsNull);
                }
                // store the key and value
                ItemInfo infoToCreate = valueToStore as ItemInfo;
                // For plain values, an existing entry keeps its Reference so the same file is
                // overwritten; only an unknown key gets a new GUID.
                if (infoToCreate == null && !references.TryGetValue(key, out infoToCreate))
                {
                    infoToCreate = new ItemInfo { Reference = Guid.NewGuid().ToString(), Type = type };
                }
                else if (!(valueToStore is ItemInfo))
                {
                    // A fresh ItemInfo carries the new type without changing the entry still held
                    // in the index until AddReferenceAsync replaces it.
                    infoToCreate = new ItemInfo { Reference = infoToCreate.Reference, Type = type };
                }

                try
                {
                    if (!(valueToStore is ItemInfo))
                    {
                        string path = Path.Combine(Id, infoToCreate.Reference);
                        await EncryptDataToFileAndReplicateAsync(converter(valueToStore), path);
                    }
                    await AddReferenceAsync(key, infoToCreate);
                    return;
                }
                catch (Exception ioe)
                {
                    Utilities.Log(ClientLogLevel.Error, "DataVault IoWriteError Exception. " + ioe.Message + " ID: " + Id);
                    throw new DataVaultException(DataVaultExceptionType.IoWriteError, ioe.Message);
                }
            }
            finally
            {
                lockObject.Release();
            }
        }

        /// <summary>
        /// Builds size characters from 'A' to 'Z': 65 + floor(26 * r) with r in [0, 1) lies in
        /// 65..90, e.g. r = 0.5 gives 78, 'N'.
        /// </summary>
        private string RandomString(int size)
        {
            Random random = new Random((int)DateTime.Now.Ticks);
            StringBuilder builder = new StringBuilder();
            char ch;
            for (int i = 0; i < size; i++)
            {
                ch = Convert.ToChar(Convert.ToInt32(
                        Math.Floor((26 * random.NextDouble()) + 65) //65 for upper, 97 for lower
                        ));

                builder.Append(ch);

            }
            return builder.ToString();
        }

        /// <summary>
        /// Stores the seconds as decimal text in an index entry, then restarts the countdown so the
        /// new timeout runs from now.
        /// </summary>
        private async Task InternalSetLockTimeoutAsync(uint value)
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.Reference = value.ToString();
            itemInfo.Type = DataType.String;
            await InternalStoreReferenceAndDataAsync(keyTimeoutInSeconds, itemInfo);
            await InternalResetLockTimeoutAsync();
        }

        /// <summary>
        /// Without a stored entry, the policy's LockTimeout is used, creating a default policy if
        /// none is loaded; stored text must parse as uint.
        /// </summary>
        private uint InternalGetLockTimeout()
        {
            ItemInfo itemInfo = null;

            references.TryGetValue(keyTimeoutInSeconds, out itemInfo);
            if (itemInfo == null)
            {
                itemInfo = new ItemInfo();
                if (passwordPolicy == null)
                {
                    passwordPolicy = new DataVaultPasswordPolicy();
                }
                itemInfo.Reference = passwordPolicy.LockTimeout.ToString();
                itemInfo.Type = DataType.String;
            }


            return uint.Parse(itemInfo.Reference);

        }
        /// <summary>
        /// Saves Environment.TickCount (milliseconds since system start, an int) as text; IsLocked
        /// measures elapsed background time from it.
        /// </summary>
        internal async Task InternalResetLockTimeoutAsync()
        {
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.Reference = System.Environment.TickCount.ToString();
            itemInfo.Type = DataType.String;
            await InternalStoreReferenceAndDataAsync(keyResetTimeoutTick, itemInfo);
        }

        private int InternalGetResetTimeoutTick()
        {
            ItemInfo itemInfo = null;
            references.TryGetValue(keyResetTimeoutTick, out itemInfo);

            if (itemInfo != null)
            {
                return int.Parse(itemInfo.Reference);
            }

            return 0;
        }

        /// <summary>
        /// Only the password and policy keys are refused up front. Under the per-vault gate the
        /// entry leaves memory, the index is saved, then the file is deleted; a failed save puts
        /// the entry back and rethrows. Saving first means an interruption leaves an unreferenced
        /// file, not an entry whose file is gone, which the consistency check would treat as
        /// broken.
        /// </summary>
        private async Task InternalDeleteValueAsync(string key)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            if (string.IsNullOrWhiteSpace(key))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault KeyIsNull Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.KeyIsNull);
            }
            if (key == keyVaultKeyId || key == keyPasswordPolicyKey)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault KeyDoesNotExist Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.KeyDoesNotExist);
            }
            await lockObject.WaitAsync();
            try
            {
                // must be a stored value
                ItemInfo info = null;
                if (!references.TryGetValue(key, out info))
                {
                    Utilities.Log(ClientLogLevel.Error, "DataVault KeyDoesNotExist Exception. ID: " + Id);
                    throw new DataVaultException(DataVaultExceptionType.KeyDoesNotExist);
                }
                try
                {
                    this.references.Remove(key);
                    await this.SaveReferencesToFileAsync();
                    await this.DeleteValueFromFileAsync(info);
                    return;
                }
                catch (Exception)
                {
                    this.references.Add(key, info);
                    throw;
                }
            }
            finally
            {
                lockObject.Release();
            }
        }

        /// <summary>
        /// Reads the primary file; on any failure reads the replica instead and tries to rewrite it
        /// through SaveDataToFileAsync, ignoring errors from that write. If the replica also fails,
        /// its IoReadError propagates.
        /// </summary>
        private async Task<byte[]> GetEncryptedDataFromFileAndReplicatedAsync(string reference)
        {
            bool readFailed = false;
            byte[] encryptedData = null;
            try
            {
                encryptedData = await this.GetEncryptedDataFromFileAsync(reference);
            }
            catch (Exception)
            {
                readFailed = true;
            }

            if (readFailed)
            {
                encryptedData = await this.GetEncryptedDataFromFileAsync(reference + replicateSuffix);
                try
                {
                    await this.SaveDataToFileAsync(encryptedData, reference);
                }
                catch (Exception)
                {

                }
            }
            return encryptedData;
        }


        /// <summary>
        /// Reads the whole file into one array; any failure, including a missing file, becomes
        /// IoReadError carrying the original message.
        /// </summary>
        private async Task<byte[]> GetEncryptedDataFromFileAsync(string reference)
        {
            try
            {
                string path = Path.Combine(Id, reference);
                using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile(
                            path,
                            FileMode.Open,
                            FileAccess.Read,
                            FileShare.Read)
                        )
                {
                    byte[] encryptedData = new byte[fileStream.Length];
                    await fileStream.ReadAsync(encryptedData, 0, encryptedData.Length);
                    return encryptedData;
                }
            }
            catch (Exception fileReadException)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault IoReadError Exception. " + fileReadException.Message + " ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.IoReadError, fileReadException.Message);
            }

        }

        /// <summary>
        /// Encrypts and writes the primary file, then the replica; if the first write throws, no
        /// replica is written.
        /// </summary>
        private async Task EncryptDataToFileAndReplicateAsync(byte[] dataToEncrypt, string targetFileName, EncryptionLevel encriptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            await this.EncryptDataToFileAsync(dataToEncrypt, targetFileName, encriptionLevel);
            await this.EncryptDataToFileAsync(dataToEncrypt, targetFileName + replicateSuffix, encriptionLevel);
        }


        private async Task EncryptDataToFileAsync(byte[] dataToEncrypt, string targetFileName, EncryptionLevel encriptionLevel = EncryptionLevel.Level1 | EncryptionLevel.Level2)
        {
            byte[] encryptedData = await this.InternalEncryptDataAsync(dataToEncrypt, encriptionLevel);

            await this.SaveDataToFileAsync(encryptedData, targetFileName);
        }

        /// <summary>
        /// Creates the vault directory if needed. FileMode.Create replaces an existing file, and
        /// FileShare.None blocks other openers while writing.
        /// </summary>
        private async Task SaveDataToFileAsync(byte[] dataToSave, string targetFileName)
        {
            IsolatedStorageFile store = isolatedStorage;
            if (!store.DirectoryExists(Id))
            {
                store.CreateDirectory(Id);
            }

            using (IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(
                        targetFileName,
                        FileMode.Create,
                        FileAccess.Write,
                        FileShare.None)
                    )
            {
                await fileStream.WriteAsync(dataToSave, 0, dataToSave.Length);
            }

        }
    
        /// <summary>
        /// A disabled policy accepts anything, even null, and null passes when the default password
        /// is allowed. Otherwise the first failing rule throws, in order: empty, length, digit,
        /// upper, lower, special, unique. Example: "abcdefg1" with MinLength 8 passes length and
        /// digit but fails an uppercase rule, since its lowercase form equals itself.
        /// </summary>
        private static void ValidatePassword(string password, DataVaultPasswordPolicy policy)
        {
            if (!policy.IsEnabled)
            {
                return;
            }
            if (policy.IsDefaultPasswordAllowed && password == null)
            {
               
                return;
            }
            if (String.IsNullOrEmpty(password))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault InvalidPassword Exception");
                throw new DataVaultException(DataVaultExceptionType.InvalidPassword);
            }
            if (password.Length < policy.MinLength)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordUnderMinLength Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordUnderMinLength);
            }
            if (policy.HasDigits && !Regex.IsMatch(password, @"\d"))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordRequiresDigit Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordRequiresDigit);
            }
            if (policy.HasUppercaseLetter && password.ToLower().CompareTo(password) == 0)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordRequiresUpper Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordRequiresUpper);
            }
            if (policy.HasLowercaseLetters && password.ToUpper().CompareTo(password) == 0)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordRequiresLower Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordRequiresLower);
            }
            // Any character outside A-Z, a-z and 0-9 counts as special, including a space or an
            // accented letter.
            if (policy.HasSpecialLetters && !Regex.IsMatch(password, @"[^A-Za-z0-9]"))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordRequiresSpecial Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordRequiresSpecial);
            }
            // Counts distinct characters: "aabb" has 2, so MinUniqueChars 3 fails.
            if (policy.MinUniqueChars > 0 && new HashSet<char>(password.ToCharArray()).Count < policy.MinUniqueChars)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordUnderMinUnique Exception");
                throw new DataVaultException(DataVaultExceptionType.PasswordUnderMinUnique);
            }
        }
        /// <summary>
        /// Requires an unlocked vault. The serialized policy is kept as UTF-8 text in an index
        /// entry. An enabled policy also resets the retry counter to RetryLimit, 0 meaning
        /// unlimited (uint.MaxValue). The in-memory policy changes only after the writes succeed.
        /// </summary>
        private async Task InternalSetPasswordPolicyAsync(DataVaultPasswordPolicy newPolicy)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }
            if (newPolicy == null)
            {
                newPolicy = new DataVaultPasswordPolicy();
            }
            byte[] passwordPolicyData = newPolicy.Serialize();
            await InternalStoreReferenceAndDataAsync(keyPasswordPolicyKey, new ItemInfo{ Reference = Encoding.UTF8.GetString(passwordPolicyData,0, passwordPolicyData.Length), Type=DataType.String });
            if (newPolicy.IsEnabled)
            {
                this.remainingRetryCount = newPolicy.RetryLimit == 0 ? uint.MaxValue: newPolicy.RetryLimit ;
                await SetNumberOfRetriesAsync(remainingRetryCount);
            }
            this.passwordPolicy = newPolicy;
           
        }

        /// <summary>
        /// Acts only on a default-password vault: validates the new password, stores its hash, then
        /// re-encrypts every value from the default-password key to the new password's key, keeping
        /// the salt. A vault with a real password is left unchanged.
        /// </summary>
        private async Task InternalChangePasswordAsync(string newPassword)
        {
            if (IsLocked)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault Locked Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.Locked);
            }

            if (this.IsDefaultPasswordUsed)
            {
                DataVault.ValidatePassword(newPassword, this.PasswordPolicy);

                string passwordHash = GetHashOfString(newPassword);

                await this.InternalStoreReferenceAndDataAsync(this.keyVaultKeyId, new ItemInfo { Reference = passwordHash, Type = DataType.String });


                this.IsDefaultPasswordUsed = false;

                var migrationReferences = references.ToDictionary(kv => kv.Key, kv => kv.Value.DeepCopy());

                string salt = await this.GetSaltAsync(); //get the old salt

                await this.ReEncryptDataAsync(migrationReferences, EncryptionLevel.Level1 | EncryptionLevel.Level2, null, salt, newPassword, salt);

            }
        }

        /// <summary>
        /// The old password is checked by hash unless it is null on a default-password vault.
        /// Example: with password x set, (null, y) hashes null to null, no match, InvalidPassword;
        /// misses here do not count against retries. A null new password restores a default
        /// password unless an enabled policy forbids it.
        /// </summary>
        private async Task InternalChangePasswordAsync(string oldPassword, string newPassword)
        {
            if ((oldPassword != null || !this.IsDefaultPasswordUsed) && this.references[this.keyVaultKeyId].Reference != GetHashOfString(oldPassword))
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault InvalidPassword Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.InvalidPassword);
            }
            bool isDefaultPasswordUsed = false;
            if (this.PasswordPolicy.IsEnabled && !this.PasswordPolicy.IsDefaultPasswordAllowed
                                            && newPassword == null)
            {
                Utilities.Log(ClientLogLevel.Error, "DataVault PasswordRequired Exception. ID: " + Id);
                throw new DataVaultException(DataVaultExceptionType.PasswordRequired);
            }

            string passwordHash = null;
            if (newPassword == null)
            {
                passwordHash = DataVault.defaultPasswordHash; 
                isDefaultPasswordUsed = true;
            }
            else
            {
                DataVault.ValidatePassword(newPassword, this.PasswordPolicy);
                passwordHash = GetHashOfString(newPassword);
            }
            await this.InternalStoreReferenceAndDataAsync(this.keyVaultKeyId, new ItemInfo { Reference = passwordHash, Type = DataType.String });

            this.IsDefaultPasswordUsed = isDefaultPasswordUsed;
            // A correct old password also unlocks the vault; the re-encryption reads below would
            // throw Locked otherwise.
            IsLocked = false;

            var migrationReferences = new Dictionary<string, ItemInfo>();
            foreach (var kv in references)
            {
                migrationReferences[kv.Key] = kv.Value.DeepCopy();
            }

            string salt = await this.GetSaltAsync(); //get the old salt

            await this.ReEncryptDataAsync(migrationReferences, EncryptionLevel.Level1 | EncryptionLevel.Level2, oldPassword, salt, newPassword, salt);


        }

        /// <summary>
        /// Returns the stored text of the DES key entry for stream decryption, or string.Empty
        /// without one; InternalGetEncryptIV does the same for the IV.
        /// </summary>
        private string InternalGetEncryptPassword()
        {
            ItemInfo info = null;
            if (references.TryGetValue(keyEncryptPassword, out info))
            {
                return info.Reference;
            }
            return string.Empty;
        }

        private string InternalGetEncryptIV()
        {
            ItemInfo info = null;
            if (references.TryGetValue(keyEncryptIV, out info))
            {
                return info.Reference;
            }
            return string.Empty;
        }
        /// <summary>
        /// uint.MaxValue, meaning unlimited, when the policy is disabled, the entry is missing or
        /// it stores 0; otherwise the stored count. Unparsable text throws, which
        /// DecrementRemainingRetriesAsync catches.
        /// </summary>
        private uint GetNumberOfRetries()
        {
            if (!PasswordPolicy.IsEnabled)
            {
                return uint.MaxValue;
            }
            ItemInfo info = null;
            uint retries = uint.MaxValue;
            if (references.TryGetValue(keyRetryCount, out info))
            {
                retries = uint.Parse(info.Reference);
                if(retries == 0)
                {
                    retries = uint.MaxValue;
                }
            }
            return retries;
        }

        private Task SetNumberOfRetriesAsync(uint newRetryCountValue)
        {
            return this.InternalStoreReferenceAndDataAsync(keyRetryCount, new ItemInfo { Reference = newRetryCountValue.ToString(), Type = DataType.String });
        }
        /// <summary>
        /// Only with an enabled policy. Example in one instance, RetryLimit 3 and stored count 3:
        /// wrong passwords one to three store 2, 1 and 0, and the fourth disposes this instance,
        /// deletes the vault and throws VaultDoesNotExist. Disposing comes first because deletion
        /// refuses registered vaults.
        /// </summary>
        private async Task DecrementRemainingRetriesAsync()
        {
            if (!PasswordPolicy.IsEnabled)
            {
                return;

            }

            if(remainingRetryCount > PasswordPolicy.RetryLimit)
            {
                try
                {
                    remainingRetryCount = this.GetNumberOfRetries();
                }
                catch(Exception)
                {
                    remainingRetryCount = PasswordPolicy.RetryLimit;
                }
            }

            if (remainingRetryCount < 1)
            {
                remainingRetryCount = 0;
                this.Dispose();
                await DeleteVaultAsync(Id);
                throw new DataVaultException(DataVaultExceptionType.VaultDoesNotExist);
            }

            await this.SetNumberOfRetriesAsync(--remainingRetryCount);
        }

        /// <summary>
        /// Index entry. For values, Reference is the GUID file name; for internal entries it holds
        /// the setting itself, such as the password hash, salt, tick or policy text. DeepCopy
        /// copies both properties.
        /// </summary>
        private class ItemInfo
        {
            public DataType Type { get; set; }
            public string Reference { get; set; }

            public ItemInfo DeepCopy()
            {
                return new ItemInfo { Type = this.Type, Reference = this.Reference };
            }
        }

        private void CheckIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("DataVault");
            }
        }

        /// <summary>
        /// Disposing frees the gate and cipher and removes the registry entry, which
        /// DeleteVaultAsync requires; a later GetVaultAsync builds a new locked instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (this.lockObject != null)
                {
                    this.lockObject.Dispose();
                    this.lockObject = null;
                }
                if (this.aes != null)
                {
                    this.aes.Dispose();
                    this.aes = null;
                }
                try
                {
                    dataVaults.Remove(this.Id);
                }
                catch (Exception)
                {

                }
            }
            disposed = true;
        }

        private static string GetKeySaltForVault(string vaultId)
        {
            return keySalt + vaultId;
        }

        private static string GetKeyDefaultKeyForVault(string vaultId)
        {
            return keyDefaultKey + vaultId;
        }
    }
}
