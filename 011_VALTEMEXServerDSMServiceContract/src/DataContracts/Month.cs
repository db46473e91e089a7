using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    /// <summary>
    /// Represents a Month entity from the Database.
    /// </summary>
    [DataContract,Serializable]
    public class Month : TranslatableEntity
    {
        /// <summary>
        /// Base Constructor.
        /// </summary>
        public Month()
        {
        }
    }
}
