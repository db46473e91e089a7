/*
 * Adds nothing to TranslatableEntity beyond its own data contract name.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractChangeType : TranslatableEntity
    {
    }
}
