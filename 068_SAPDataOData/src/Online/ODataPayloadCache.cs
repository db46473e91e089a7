using Microsoft.Data.Edm;
using Microsoft.Data.OData;
using SAP.Data.OData.Metadata;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using SAP.Data.OData.Extensions;
using SAP.Supportability.Logging;
using System.Reflection;
using System.Linq.Expressions;
using SAP.Supportability;
using SAP.SecureStore;

namespace SAP.Data.OData.Online
{
	/// <summary>
	/// Each entry is kept as four vault values: the key holds the payload XML, and key_TimeStamp,
	/// key_Type and key_Size hold its metadata. The size field is the running byte total of all
	/// four and is compared against limit, which is also in bytes.
	/// </summary>
	internal class ODataPayloadCache : IDisposable
	{
		/// <summary>
		/// Static Constructor to force debug logs level and destination.
		/// </summary>
		static ODataPayloadCache()
		{
			SupportabilityFacade.Instance.ClientLogManager.SetLogLevel(ClientLogLevel.All);  // All logs are on, Trace+log
			SupportabilityFacade.Instance.ClientLogManager.SetLogDestination(ClientLogDestinations.FileSystem);
		}

		private ODataPayloadCache() { }

		private SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
		internal DataVault vault;
		private long size;
		private int limit;
		private IODataMetadata metadata;

		/// <summary>
		/// Reads DataVault Cache and sets it in memory
		/// </summary>
		/// <param name="id">Unique Store Id which will form DataVault cache</param>
		/// <param name="encriptionKey">Encryption key for this Cache (currently not applied)</param>
		/// <param name="cleanUpPercent">Once memory Cache is full, the cleanup will try to remove "CleanUpPrecent" from the Full size </param>
		/// <param name="limitInKb">Sets the size limit of DataVault in Kb</param>
		/// <returns></returns>
		public static async Task<ODataPayloadCache> CreateCacheAsync(string id, string encriptionKey, uint cleanUpPercent, IODataMetadata metadata, uint limitInKb = 1024*10)
		{
			ODataUtilities.Logger.LogDebug(String.Format("CreateCacheAsync({0},{1},{2},{3})", id, cleanUpPercent, metadata, limitInKb), "CreateCacheAsync");
			//Necessery because DataVault fails with certain chars (e.g. "\")
			id = WebUtility.UrlEncode(id);
			//Creates a new instance of the object, then asynchronously reads in its content
			ODataPayloadCache newCache = new ODataPayloadCache() { metadata = metadata, Id = id, Limit = limitInKb, CleanUpPercent = cleanUpPercent };
			// All vault access goes through this one-slot semaphore, so only one operation touches
			// the vault and the size field at a time.
			await newCache.semaphoreSlim.WaitAsync();
			try
			{
				if (await DataVault.VaultExistsAsync(id))
				{
					newCache.vault = await DataVault.GetVaultAsync(id);
					await newCache.vault.UnlockAsync(null);
				}
				else
				{
					newCache.vault = await DataVault.CreateVaultAsync(id, null);
				}
				await newCache.vault.SetLockTimeoutAsync(9999);
			}
			catch (Exception ex)
			{
				ODataUtilities.Logger.LogError("CreateCacheAsync() > " + ex.Message, "CreateCacheAsync");
				throw ex;
			}
			finally
			{
				newCache.semaphoreSlim.Release();
			}
			//Whenever it's complete, return to the caller
			return newCache;
		}

		/// <summary>
		/// Remove Current Cache
		/// </summary>
		/// <param name="id">Id of cache</param>
		/// <returns></returns>
		public static async Task RemoveCacheAsync(string id)
		{
			ODataUtilities.Logger.LogDebug(String.Format("RemoveCacheAsync({0})", id), "RemoveCacheAsync");
			try
			{
				(await DataVault.GetVaultAsync(id)).Dispose();
				await DataVault.DeleteVaultAsync(id);
			}
			catch (Exception ex)
			{
				ODataUtilities.Logger.LogError("RemoveCacheAsync() > " + ex.Message, "RemoveCacheAsync");
				throw ex;
			}
		}

		/// <summary>
		/// Current Cache Id, unique in the device
		/// </summary>
		public string Id { get; internal set; }

		/// <summary>
		/// Current Cache size in Kb
		/// </summary>
		public double Size { get { return (double)size / 1024; } }

		/// <summary>
		/// Sets Current Cache limit in kb
		/// </summary>
		public double Limit { get { return (double)limit / 1024; }
			// The value is truncated to whole KB before it is multiplied, so 1.5 becomes 1024
			// bytes; the default of 10240 KB becomes 10485760 bytes.
			set { limit = (int)value * 1024; }
		}

		/// <summary>
		/// When Memory is full, Clean up will be done by Clean Up first.
		/// Normaly, this is a number between 5 to 20%.
		/// </summary>
		public uint CleanUpPercent { get; internal set; }

		/// <summary>
		/// Adds Payload Cache with an unique Key
		/// </summary>
		/// <param name="payload">Cache</param>
		/// <param name="key">Cache unique key to store and to reference to</param>
		/// <returns></returns>
		public async Task AddAsync(IODataPayload payload, string key)
		{
			CheckIfDisposed();
			ODataUtilities.Logger.LogDebug(String.Format("AddAsync({0},{1})", payload.GetType().Name, key), "AddAsync");
			await semaphoreSlim.WaitAsync();
			try
			{
				await InnerAddAsync(payload, key);
			}
			catch (Exception ex)
			{
				ODataUtilities.Logger.LogError("AddAsync() > " + ex.Message, "AddAsync");
				throw ex;
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Removes a single Cache with the key.
		/// </summary>
		/// <param name="key">The store remove key</param>
		/// <returns></returns>
		public async Task RemoveAsync(string key)
		{
			CheckIfDisposed();
			ODataUtilities.Logger.LogDebug(String.Format("RemoveAsync({0})", key), "RemoveAsync");
			await semaphoreSlim.WaitAsync();
			try
			{
				await InnerRemoveAsync(key);
			}
			catch (Exception ex)
			{
				ODataUtilities.Logger.LogError("RemoveAsync() > " + ex.Message, "RemoveAsync");
				throw ex;
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Returns null if the vault is gone or the key is missing; any exception is swallowed and
		/// also yields null.
		/// </summary>
		public async Task<IODataPayload> GetAsync(string key)
		{
			CheckIfDisposed();
			ODataUtilities.Logger.LogDebug(String.Format("GetAsync({0})", key), "GetAsync");
			await semaphoreSlim.WaitAsync();
			IODataPayload result = null;
			try
			{
				//Check If DataVault is still opened and unhopefuly closed
				if (!await DataVault.VaultExistsAsync(Id))
				{
					return null;
				}
				result = await InnerGetAsync(key);
			}
			catch (Exception)
			{
			}
			finally
			{
				semaphoreSlim.Release();
			}
			return result;
		}

		private async Task InnerAddAsync(IODataPayload payload, string key)
		{
			// An existing key is removed first, so size drops by the old entry before the new one
			// is counted.
			if (!vault.IsKeyExisting(key))
			{
				var payloadSerialized = ((IODataSerializable)payload).ToXml().ToString();
				var payloadTimestamp = BitConverter.GetBytes(DateTime.UtcNow.ToBinary());
				var payloadAssembly = String.Join(String.Empty, payload.GetType().GetTypeInfo().Assembly.FullName.Split(',').First());
				var payloadType = payload.GetType().FullName + "," + payloadAssembly;
				
				// Each UTF-16 char counts as 2 bytes, so a 500-char payload counts as 1000 bytes.
				var payloadSizeInt = payloadSerialized.Length*2;
				var payloadSizeSerialized = BitConverter.GetBytes(payloadSizeInt);
				var payloadTypeByteCount = Encoding.Unicode.GetByteCount(payloadType);
				// For example, 1000 payload bytes plus 8 timestamp bytes plus the type name's
				// UTF-16 bytes plus 4 bytes for the size value.
				var sumSizeToInsert = payloadSizeInt + payloadTimestamp.Length + payloadTypeByteCount + payloadSizeSerialized.Length;
				// This rejects an entry that could never fit even in an empty cache, so the
				// eviction loop below is never asked to do that.
				if (sumSizeToInsert >= limit)
				{
					throw new Exception("Cache size is too small for the data !");
				}
				
				//Go through items until we have enough size to Add
				//Calculate cleanup percent from cache size to decide
				//How much memoru to clear at the moment to Clean Cache
				//Get all timestamps from the cache and add them to dictionary 
				Dictionary<String, DateTime> timestamps = new Dictionary<String, DateTime>();
				foreach (var name in vault.DataNames.Where(x => x.Name.Contains("_TimeStamp")))
				{
					var val = await vault.GetValueAsync(name.Name);
					timestamps.Add(name.Name.Replace("_TimeStamp",""), DateTime.FromBinary(BitConverter.ToInt64(val, 0)));
				}
				// Each outer pass evicts about CleanUpPercent (at least 1 %) of the current size, so
				// every pass frees room. It repeats until the new entry fits.
				while ((sumSizeToInsert + size) >= limit)
				{
					//Loops until cleanup is done when the amount to free is enough
					//to have the necessery new Cache size
					var sizeToReach = size * (1 - Math.Max(CleanUpPercent, 1) / 100.0);
					
					while (sizeToReach < size)
					{
						//Removes by timestamp using the time stamps
						var minTimestamp = timestamps.Values.Min();
						// The oldest timestamp marks the least recently used entry, because
						// GetAsync rewrites the timestamp on every read.
						var removeKey = timestamps.First(x => x.Value == minTimestamp).Key;
						await InnerRemoveAsync(removeKey);
						timestamps.Remove(removeKey);
					}
				}
				

				await vault.SetStringAsync(key, payloadSerialized);
				await vault.SetValueAsync(key + "_TimeStamp", payloadTimestamp);
				await vault.SetStringAsync(key + "_Type", payloadType);
				await vault.SetValueAsync(key + "_Size", payloadSizeSerialized);
				// Size is only increased after all four values are written.
				size += sumSizeToInsert;
			}
			else
			{
				//Removes Payloads with the key
				await InnerRemoveAsync(key);
				//Adds the payload back
				await InnerAddAsync(payload, key);
			}
		}

		private async Task InnerRemoveAsync(string key)
		{
			//Remove by Key
			if (!vault.IsKeyExisting(key))
			{
				return;
			}
			int payloadTimeStampSize = (await vault.GetValueAsync(key + "_TimeStamp")).Length;
			// This mirrors the UTF-16 type byte count added in InnerAddAsync, so the subtraction
			// matches the amount that was added.
			int payloadTypeSize = (await vault.GetValueAsync(key + "_Type")).Length * 2;
			int payloadSizeSize = (await vault.GetValueAsync(key + "_Size")).Length;
			int payloadSize = BitConverter.ToInt32(await vault.GetValueAsync(key + "_Size"), 0);
			
			size -= payloadSize + payloadTypeSize + payloadTimeStampSize + payloadSizeSize;
			if (size < 0)
			{
				new Exception("Size is -1 : Critical Cache error");
			}
			await vault.DeleteValueAsync(key);
			await vault.DeleteValueAsync(key + "_TimeStamp");
			await vault.DeleteValueAsync(key + "_Type");
			await vault.DeleteValueAsync(key + "_Size");
		}

		private async Task<IODataPayload> InnerGetAsync(string key)
		{
			if (!vault.IsKeyExisting(key))
			{
				return null;
			}
			// The stored name is the full type name plus the assembly's simple name, which lets
			// Type.GetType resolve it. The type needs a constructor taking (XElement,
			// IODataMetadata).
			Type objectType = Type.GetType(await vault.GetStringAsync(key + "_Type"));
			//Updates Timestamp
			await vault.SetValueAsync(key + "_TimeStamp", BitConverter.GetBytes(DateTime.UtcNow.ToBinary()));
			return (IODataPayload)Activator.CreateInstance(objectType, XElement.Parse(await vault.GetStringAsync(key)), metadata);
		}

		private void CheckIfDisposed()
		{
			if (disposed)
			{
				throw new ObjectDisposedException("ODataPayloadCache");
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Repeated Dispose calls do nothing after the first.
			if (this.disposed)
			{
				return;
			}

			if (disposing)
			{
				//Dispose managed.
				if (semaphoreSlim != null)
				{
					semaphoreSlim.Dispose();
					semaphoreSlim = null;
				}
				if(vault != null)
				{
					vault.Dispose();
					vault = null;
				}
			}

			disposed = true;
		}

		private bool disposed;
	}
}
