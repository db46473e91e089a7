/*
 * Inherits every member from TranslationEntity, and the subclass supplies only its own contract
 * name.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ContractChangeTypeLocalization : TranslationEntity
    {
    }
}
