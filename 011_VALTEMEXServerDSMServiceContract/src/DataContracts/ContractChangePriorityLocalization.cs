/*
 * Adds no members to TranslationEntity, only a distinct data contract name.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractChangePriorityLocalization : TranslationEntity
    {
    }
}
