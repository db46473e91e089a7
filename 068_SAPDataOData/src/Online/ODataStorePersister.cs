using System;
using System.IO;
using System.Reflection;

namespace SAP.Data.OData.Online
{
	/// <summary>
	/// Handles the persistence of the cached OData store.
	/// Persisting a store creates a temp file marking it as opened with enabled cache.
	/// Disposing this class will cause the temp file to be deleted.
	/// </summary>
	internal class ODataStorePersister : IDisposable
	{
		private FileStream storeKeyStream;
		private static string tempPath;
		private static string executingAssemblyName;

		static ODataStorePersister()
		{
			tempPath = System.IO.Path.GetTempPath();
			// GetEntryAssembly can return null, for example under an unmanaged host, so the
			// executing assembly is used instead.
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			executingAssemblyName = assembly.GetName().Name;
		}

		internal void PersistStore(string storeUri, Guid storeId)
		{
			string normalizedStoreUri = NormalizeKey(storeUri);
			// Each instance holds at most one marker. Later calls do nothing while its stream is
			// open.
			if (this.storeKeyStream == null)
			{
				try
				{
					// File.Create opens the file without sharing, so a second open of the same
					// marker fails with an IOException; that failure is how an already-open store
					// is detected. DeleteOnClose removes the marker once the stream closes.
					this.storeKeyStream = File.Create(GetKeyPathForStore(normalizedStoreUri),
						ODataStorePersister.KeyFileBufferSize, FileOptions.DeleteOnClose);
				}
				catch (System.IO.IOException e)
				{
					ODataStoreAlreadyOpenWithEnabledCacheException ex =
						new ODataStoreAlreadyOpenWithEnabledCacheException(
							ODataStoreAlreadyOpenWithEnabledCacheException.ExceptionErrorCode.ODataStorePersistLogicError,
							"This OData Store already exists with Enabled Cache for this URI: " + storeUri, e);
					throw ex;
				}
			}
		}

        // The method checks if the store with the given uri and enabled persistence is open
        // by checking if the store temp file exists in the temp folder.
		internal bool IsStoreExist(string storeUri)
		{
			bool result = false;
			string normalizedStoreUri = NormalizeKey(storeUri);

			// If this instance holds a marker itself, this returns false without checking the
			// disk.
			if (this.storeKeyStream == null)
			{
				result = System.IO.File.Exists(this.GetKeyPathForStore(normalizedStoreUri));
			}

			return result;
		}

		/// <summary>
		/// Gets the absolute path to the key file for a particular <paramref name="normalizedKey"/>.
		/// </summary>
		/// <param name="normalizedKey">The normalized key for the store.</param>
		/// <returns>The path to the key file.</returns>
		private string GetKeyPathForStore(string normalizedKey)
		{
			// The entry assembly name is used as a prefix so that different applications get
			// separate markers. Escaping keeps URI characters valid in a file name.
			return Path.Combine(tempPath,
				executingAssemblyName + Uri.EscapeDataString(normalizedKey));
		}

		// <summary>
		// It removes leading and trailing spaces and convert to lower case
		// </summary>
		// <param name="storeUri">string to be normalized</param>
		// <returns>The normalized string.</returns>
		private string NormalizeKey(string storeUri)
		{
			return storeUri.Trim().ToLower();
		}

		/// <summary>
		/// Deletes the OData store.
		/// </summary>
		/// <param name="storeUri">The store URI being closed.</param>
		internal void DeleteStore(string storeUri)
		{
			string normalizedStoreUri = NormalizeKey(storeUri);
			if (this.storeKeyStream != null)
			{
				// Will close the stream and delete the file.
				this.storeKeyStream.Close();
				this.storeKeyStream = null;
			}
		}

		const int KeyFileBufferSize = 1024;

		#region IDisposable

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			} // if this already disposed then return.

			if (disposing)
			{
				// dispose managed resource

				if (this.storeKeyStream != null)
				{
					this.storeKeyStream.Close(); // on dispose delete the stream file.
					this.storeKeyStream = null;
				}
			}

			disposed = true;
		} // Dispose(bool disposing)

		#endregion IDisposable

		private bool disposed;
	}
}
