/*
 * Adds nothing to TranslatableEntity, and its own type gives it a separate contract name.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractType : TranslatableEntity
    { }
}
