using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ionic.Zip;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Utility to transfer C# objects between SSM and SDM via ODataIntegration and Windows Communication Foundation.
	/// The object is serialized with the data contract serializer and the stream is then compressed with zlib (DotNetZip ZipFile).
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class CompressedMessage<T> : IDisposable
	{
		#region Constructors
		/// <summary>
		/// Leaves Data null, so DecompressData on such an instance returns default(T).
		/// </summary>
		public CompressedMessage()
		{

		}

		/// <summary>
		/// Compresses straight away; the object is not kept, only its zipped bytes.
		/// </summary>
		public CompressedMessage(T dataToTransfer)
		{
			Data = CompressData(dataToTransfer);
		}
		#endregion

		#region Member Variables
		
		/// <summary>
		/// Stores the compressed data from the Stream.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public byte[] Data { get; set; }
		
		#endregion

		#region Methods

		/// <summary>
		/// Only drops the reference to the buffer; there are no unmanaged resources here.
		/// </summary>
		public void Dispose()
		{
			Data = null;
		}

		/// <summary>
		/// 	Decompresses the message data.
		/// </summary>
		/// <returns>
		/// 	Uncompressed object.
		/// </returns>
		public T DecompressData()
		{
			// Return the default value if data stream is unavailable.
			if (Data == null || Data.Length == 0)
				return default(T);

			// Reads only the first zip entry, the single "Data" entry CompressData writes. An
			// archive with no entries makes First throw.
			using (var ms = new MemoryStream(Data))
			using (var zipFile = Ionic.Zip.ZipFile.Read(ms))
			{
				using (var reader = zipFile.Entries.First().OpenReader())
				{
					// T must match the type used when compressing, or ReadObject fails or the cast
					// throws.
					var serializer = new DataContractSerializer(typeof(T));

					return (T)serializer.ReadObject(reader);
				}
			}
		}

		public override string ToString()
		{
			// Reports the compressed size. For example, 2560 bytes gives 2.50 KB.
			var sizeBytes = Data == null ? 0 : Data.Length;
			var sizeKilobytes = sizeBytes / 1024m;
			return string.Format("Compressed Data size: {0:F2} KB", sizeKilobytes);
		}

		/// <summary>
		/// Compresses the data.
		/// </summary>
		/// <param name="data">
		/// Required object to be compressed into an ODataObjectRepresentation Stream.
		/// </param>
		private byte[] CompressData(T data)
		{
			using (var memStream = new MemoryStream())
			{
				// Serialize to memory first, then rewind so the zip entry reads from the start.
				var serializer = new DataContractSerializer(typeof(T));

				serializer.WriteObject(memStream, data);
				memStream.Position = 0;

				using (var zipFile = new ZipFile())
				{
					// AddEntry reads the stream only during Save, so memStream has to stay open
					// until then, which is why it sits in the outer using.
					zipFile.AddEntry("Data", memStream);

					using(var destination = new MemoryStream())
					{
					    destination.Seek(0, SeekOrigin.Begin);
						zipFile.Save(destination);
						destination.Position = 0;
						// ToArray copies the whole buffer whatever the position, so the reset
						// before it has no effect.
						return destination.ToArray();
					}
				}
			}
		}

		#endregion
	}
}
