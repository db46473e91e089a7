/*
 * Adds nothing to TranslatableEntity and serves only as its own data contract name.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractChangePriority : TranslatableEntity
    { }
}
