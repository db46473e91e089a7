using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a product file.
   /// </summary>
   [DataContract]
   public class ProductFile
   {
      /// <summary>
      /// Gets or sets the file name.
      /// </summary>
      [DataMember]
      public String FileName
      {
         // FileName and FilePath travel as separate strings. Nothing here joins or validates them.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the file path.
      /// </summary>
      [DataMember]
      public String FilePath
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the content.
      /// </summary>
      [DataMember]
      public String Content
      {
         // Content is a string, so binary data must be text-encoded by the sender.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the date.
      /// </summary>
      [DataMember]
      public DateTime Date
      {
         // DateTime carries no offset. Its Kind decides how the value is read on the other side.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the model.
      /// </summary>
      [DataMember]
      public String Model
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the version.
      /// </summary>
      [DataMember]
      public String Version
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the type of the key.
      /// </summary>
      [DataMember]
      public String KeyType
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the value of the key.
      /// </summary>
      [DataMember]
      public String KeyValue
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the generator.
      /// </summary>
      [DataMember]
      public String Generator
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the serial number.
      /// </summary>
      [DataMember]
      public String SerialNumber
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the validation.
      /// </summary>
      [DataMember]
      public String Validation
      {
         get;
         set;
      }

		/// <summary>
      /// Gets or sets the wrapper for a file and the download path
		/// </summary>
		[DataMember]
		public FileDownload FileDownload
		{
			// A nested contract that may be null when no download is attached.
			get;
			set;
		}
	}
}
