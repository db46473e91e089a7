/*
 * Three-state level reading exchanged as a data contract and serialized by member name;
 * default(LevelStatus) is Leveled, the first member.
 */
namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
  [System.Runtime.Serialization.DataContractAttribute()]
  public enum LevelStatus
  {
    /// <remarks/>
    [System.Runtime.Serialization.EnumMemberAttribute()]
    Leveled,
    /// <remarks/>
    [System.Runtime.Serialization.EnumMemberAttribute()]
    NotLeveled,
    /// <remarks/>
    [System.Runtime.Serialization.EnumMemberAttribute()]
    NotAvailable,
  }
}
