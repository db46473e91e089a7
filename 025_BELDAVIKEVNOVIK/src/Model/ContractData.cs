using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Plain holder for one contract change request. Only ContractId is restricted: it can be set
    /// only from within this assembly.
    /// </summary>
    public class ContractData
    {
        public string SerialNumber { get; set; }

        public string Notes { get; set; }

        public Service Service { get; set; }

        public IContractChangeType ChangeType { get; set; }

        public int Frequency { get; set; }

        public IContractChangePriority PriorityOfChange { get; set; }

        public IMonth Month { get; set; }

        public string ContractId { get; internal set; }
    }
}
