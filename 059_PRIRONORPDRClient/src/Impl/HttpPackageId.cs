using PRIRONOR.PDR.Client.Exceptions;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client.Impl
{
	/// <summary>
	/// Identity is name plus version, and every call builds its request from these two values.
	/// </summary>
	public class HttpPackageId : IPackageId, IEquatable<IPackageId>
	{
		#region Members

		private readonly Uri _baseUri;

		#endregion

		#region Construction

		internal HttpPackageId(string name, string version, Uri url)
		{
			PackageName = name;
			PackageVersion = version;
			_baseUri = new Uri(url, "packages/");
		}

		#endregion

		#region IPackageId implementation

		public string PackageName { get; }

		public string PackageVersion { get; }

		/// <summary>
		/// Request for information about package presented by this <see cref="IPackageId"/>.
		///  Info include package name, size, MD5 hash.
		/// </summary>
		/// <returns>PackageInfo object filled with data of specified package</returns>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public PackageInfo GetPackageInfo()
		{
			return GetPackageInfo<PackageInfo>(null);
		}

		public PackageHeader GetPackageHeader()
		{
			return GetPackageInfo<PackageHeader>(PdrClient.JsonHeaderContentType);
		}

		private TModel GetPackageInfo <TModel>(string acceptType)
		{
			// For example, "foo" and "1.0" resolve to ".../packages/foo/1.0".
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			var request = new RestRequest(Method.GET);
			// Without an Accept header the server returns its default representation, which is
			// read as PackageInfo. The header type requests PackageHeader.
			if (!string.IsNullOrEmpty(acceptType))
			{
				request.AddHeader("Accept", acceptType);
			}
			var response = client.ExecuteWithErrorHandling(request);
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
					return JsonConvert.DeserializeObject<TModel>(response.Content);
				case HttpStatusCode.NotFound:
					throw new PdrConnectionException($"Info for package {PackageName} v.{PackageVersion} is missing.");
				default:
					throw new PdrConnectionException($"Unexpected response from {uri}. Expected 200, got {response.StatusCode}");
			}
		}

		public Task<PackageHeader> GetPackageHeaderAsync()
		{
			return GetPackageInfoAsync<PackageHeader>(PdrClient.JsonHeaderContentType);
		}

		/// <summary>
		/// Async request for information about package presented by this <see cref="IPackageId"/>.
		///  Info include package name, size, MD5 hash.
		/// </summary>
		/// <returns>PackageInfo object filled with data of specified package</returns>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public Task<PackageInfo> GetPackageInfoAsync()
		{
			return GetPackageInfoAsync<PackageInfo>(null);
		}

		private async Task<TModel> GetPackageInfoAsync<TModel>(string acceptType)
		{
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			var request = new RestRequest(Method.GET);
			if (!string.IsNullOrEmpty(acceptType))
			{
				request.AddHeader("Accept", acceptType);
			}
			var response = await client.ExecuteAsyncWithErrorHandling(request);
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
					return JsonConvert.DeserializeObject<TModel>(response.Content);
				case HttpStatusCode.NotFound:
					throw new PdrConnectionException($"Info for package {PackageName} v.{PackageVersion} is missing.");
				default:
					throw new PdrConnectionException($"Unexpected response from {uri}. Expected 200, got {response.StatusCode}");
			}
		}

		public async Task WritePackageContentToFileAsync(string filePath, Action<long, long> onBytesWritten)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentNullException(nameof(filePath));
			// For example, "foo" and "1.0" resolve to ".../packages/foo/1.0/content".
			var uri = new Uri(_baseUri, $"{PackageName}/{PackageVersion}/content");

			using (var response = GetResponse(uri))
			{
				switch (response.StatusCode)
				{
					case HttpStatusCode.OK:
						await SaveResultAsync(response, uri, filePath, onBytesWritten);
						return;
					case HttpStatusCode.NotFound:
						throw new PdrConnectionException($"Content for {PackageName} v.{PackageVersion} is missing.");
					default:
						throw new PdrConnectionException($"Unexpected response from {uri}. Expected 200, got {response.StatusCode}");
				}
			}
		}

		public void WritePackageContentToFile(string filePath, Action<long, long> onBytesWritten)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentNullException(nameof(filePath));
			var uri = new Uri(_baseUri, $"{PackageName}/{PackageVersion}/content");

			using (var response = GetResponse(uri))
			{
				switch (response.StatusCode)
				{
					case HttpStatusCode.OK:
						SaveResult(response, uri, filePath, onBytesWritten);
						return;
					case HttpStatusCode.NotFound:
						throw new PdrConnectionException($"Content for {PackageName} v.{PackageVersion} is missing.");
					default:
						throw new PdrConnectionException($"Unexpected response from {uri}. Expected 200, got {response.StatusCode}");
				}
			}
		}

		/// <summary>
		/// Request to delete information about specified package and the content file if any. 
		/// </summary>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public void DeletePackage()
		{
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			var request = new RestRequest(Method.DELETE);
			var response = client.ExecuteWithErrorHandling(request);
			// Only 204 counts as success, so a 200 or 404 response throws.
			if (response.StatusCode != HttpStatusCode.NoContent)
				throw new PdrConnectionException($"Invalid result from {uri} : {response.StatusCode}");
		}

		/// <summary>
		/// Async request to delete information about specified package and the content file if any. 
		/// </summary>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public async Task DeletePackageAsync()
		{
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			var request = new RestRequest(Method.DELETE);
			var response = await client.ExecuteAsyncWithErrorHandling(request);
			if (response.StatusCode != HttpStatusCode.NoContent)
				throw new PdrConnectionException($"Invalid result from {uri} : {response.StatusCode}");
		}

		/// <summary>
		/// Gives the response also when the server answers with an error status, so that its status can be read.
		/// </summary>
		private static HttpWebResponse GetResponse(Uri uri)
		{
			try
			{
				return (HttpWebResponse)WebRequest.Create(uri).GetResponse();
			}
			catch (WebException e) when (e.Response is HttpWebResponse)
			{
				return (HttpWebResponse)e.Response;
			}
		}

		private static async Task SaveResultAsync(WebResponse response, Uri requestUri, string filePath, Action<long, long> onBytesWritten)
		{
			// If Content-Length is absent or empty, length is 0 and the callback receives 0 as the
			// total.
			var length = GetContentHeaderValue<long>(response.Headers, "Content-Length");
			var md5 = GetContentHeaderValue<string>(response.Headers, "Content-MD5");

			// A no-op callback lets the copy report progress without a null check.
			if (onBytesWritten == null)
				onBytesWritten = (total, read) => { };

			// FileMode.Create truncates an existing file. The using block must close the file
			// before it is hashed, so all bytes are flushed and the file is no longer held open
			// for writing.
			using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				// The callback receives the header length first and the running byte count second.
				await StreamHelper.CopyStreamsAsync(response.GetResponseStream(), file, (totalRead) => onBytesWritten(length, totalRead));
			}

			// With no Content-MD5 header, the download is accepted without verification.
			if (!string.IsNullOrEmpty(md5))
			{
				var fileMd5 = Md5Helper.CalculateMd5(filePath);
				// The comparison is an exact, case-sensitive string match, so Md5Helper must
				// produce the same text format as the server's Content-MD5 header. On a mismatch
				// the file is left on disk.
				if (fileMd5 != md5)
					throw new FileCorruptedException(
						$"File {filePath} downloaded from {requestUri} has invalid MD5 hash. Expected {md5}, got {fileMd5}");
			}
		}

		private static void SaveResult(WebResponse response, Uri requestUri, string filePath, Action<long, long> onBytesWritten)
		{
			var length = GetContentHeaderValue<long>(response.Headers, "Content-Length");
			var md5 = GetContentHeaderValue<string>(response.Headers, "Content-MD5");

			if (onBytesWritten == null)
				onBytesWritten = (total, read) => { };

			using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				StreamHelper.CopyStreams(response.GetResponseStream(), file, (totalRead) => onBytesWritten(length, totalRead));
			}

			if (!string.IsNullOrEmpty(md5))
			{
				var fileMd5 = Md5Helper.CalculateMd5(filePath);
				if (fileMd5 != md5)
					throw new FileCorruptedException(
						$"File {filePath} downloaded from {requestUri} has invalid MD5 hash. Expected {md5}, got {fileMd5}");
			}
		}

		private static T GetContentHeaderValue<T>(WebHeaderCollection headersCollection, string name)
		{
			// Header names are matched with ordinal ==, so "content-length" would not match
			// "Content-Length".
			if (headersCollection.AllKeys.Any(key => key == name))
			{
				var raw = headersCollection[name];
				if (!string.IsNullOrEmpty(raw))
				{
					// A value that cannot be converted to T, such as non-numeric text for long,
					// makes ChangeType throw.
					return (T)Convert.ChangeType(raw, typeof(T));
				}
			}
			// A missing or empty header yields 0 for long and null for string.
			return default(T);
		}

		/// <summary>
		/// Request to find out if specified package exists in the PDR. 
		/// </summary>
		/// <returns>True if this <see cref="IPackageId"/> exists in the PDR.</returns>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public bool CheckExists()
		{
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			// HEAD fetches status only, without a body. A 404 maps to false instead of an
			// exception.
			var request = new RestRequest(Method.HEAD);
			var response = client.ExecuteWithErrorHandling(request);
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
					return true;
				case HttpStatusCode.NotFound:
					return false;
				default:
					throw new PdrConnectionException($"Invalid result from {uri} : {response.StatusCode} - {response.Content}");
			}
		}

		/// <summary>
		/// Async request to find out if specified package exists in the PDR. 
		/// </summary>
		/// <returns>True if this <see cref="IPackageId"/> exists in the PDR.</returns>
		/// <exception cref="PdrConnectionException">If any error occured while handling request</exception>
		public async Task<bool> CheckExistsAsync()
		{
			var uri = new Uri(_baseUri, PackageName + "/" + PackageVersion);
			var client = new RestClient(uri);
			var request = new RestRequest(Method.HEAD);
			var response = await client.ExecuteAsyncWithErrorHandling(request);
			switch (response.StatusCode)
			{
				case HttpStatusCode.OK:
					return true;
				case HttpStatusCode.NotFound:
					return false;
				default:
					throw new PdrConnectionException($"Invalid result from {uri} : {response.StatusCode}");
			}
		}

		#endregion

		#region IEquatable<IPackageId>

		public bool Equals(IPackageId other)
		{
			return string.Equals(PackageName, other?.PackageName) && string.Equals(PackageVersion, other?.PackageVersion);
		}

		#endregion

		#region Overrides

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requiring the exact same runtime type means another IPackageId implementation is
			// never equal through object.Equals, even when Equals(IPackageId) would return true.
			return obj.GetType() == GetType() && Equals((IPackageId)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The unchecked block lets the multiplication by the prime 397 wrap on overflow
				// instead of throwing.
				return (PackageName.GetHashCode() * 397) ^ PackageVersion.GetHashCode();
			}
		}

		#endregion
	}
}
