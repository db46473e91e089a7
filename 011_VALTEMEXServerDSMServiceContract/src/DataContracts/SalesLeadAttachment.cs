using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Encapsulates the properties of a Sales Lead Attachment to be serialized/deserialized and transported through the web service.
   /// </summary>
   [DataContract]
   public class SalesLeadAttachment
   {
      /// <summary>
      /// Gets or sets the file content.
      /// </summary>
      [DataMember]
      public Byte[] FileContent
      {
         // Sent Base64-encoded, so large files grow the message by about a third.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the file name.
      /// </summary>
      [DataMember]
      public String FileName
      {
         get;
         set;
      }
   }
}
