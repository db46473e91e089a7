using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a NameValuePair entity from the Database.
   /// </summary>
   [DataContract]
   public class NameValuePair
   {
      /// <summary>
      /// Gets or sets the name.
      /// </summary>
      [DataMember]
      public String Name
      {
         // Both members are strings and may be null. No uniqueness of Name is enforced here.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the value.
      /// </summary>
      [DataMember]
      public String Value
      {
         get;
         set;
      }
   }
}
