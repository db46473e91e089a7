using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an IContract object implements.
    /// </summary>
    public interface IContract : IEntity<IContract>
    {
        /// <summary>
        /// Gets or sets the Id of the service case attached to this contract.
        /// </summary>
        /// <value>
        /// The Id of the service case attached to this contract.
        /// </value>
        string AssignmentId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the contract. This is an SAP ID.
        /// </summary>
        /// <value>
        /// The ID of the contract.
        /// </value>
        string SAPContractId { get; set; }

        /// <summary>
        /// Gets or sets the received date of the contract.
        /// </summary>
        /// <value>
        /// The received date of the contract.
        /// </value>
        DateTime ReceivedDate { get; set; }

        /// <summary>
        /// Gets or sets the service plans within this contract.
        /// </summary>
        /// <value>
        /// The service plans of the contract.
        /// </value>
        IList<IContractServicePlan> ServicePlans { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractChangePriority object implements.
    /// </summary>
    public interface IContractChangePriority : IEntity<IContractChangePriority>
    {
        /// <summary>
        /// Gets or sets the contract change priority code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the contract change priority description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractChangeType object implements.
    /// </summary>
    public interface IContractChangeType : IEntity<IContractChangeType>
    {
        /// <summary>
        /// Gets or sets the contract change type code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the contract change type description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractCoverage object implements.
    /// </summary>
    public interface IContractCoverage : IEntity<IContractCoverage>
    {
        /// <summary>
        /// Gets or sets the ContractCoverage Code.
        /// </summary>
        /// <value>
        /// The ContractCoverage Code.
        /// </value>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the ContractCoverage Description.
        /// </summary>
        /// <value>
        /// The ContractCoverage Description.
        /// </value>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractCoverageLocalization object implements. It
    /// combines ILocalization with the entity contract, and its ContractCoverage property links
    /// each localization back to the coverage it belongs to.
    /// </summary>
    public interface IContractCoverageLocalization : ILocalization, IEntity<IContractCoverageLocalization>
    {
        /// <summary>
        /// Gets or sets the ContractCoverage the localization belongs to.
        /// </summary>
        /// <value>
        /// The ContractCoverage the localization  belongs to.
        /// </value>
        IContractCoverage ContractCoverage { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractServiceIObject object implements.
    /// </summary>
    public interface IContractServiceIObject : IEntity<IContractServiceIObject>
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        string iObjectId { get; set; }

        /// <summary>
        /// Gets or sets the device serial number.
        /// </summary>
        /// <value>
        /// The device serial number.
        /// </value>
        string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the insurance indicator.
        /// </summary>
        /// <value>
        /// The insurance indicator.
        /// </value>
        string InsuranceIndicator { get; set; }

        /// <summary>
        /// Gets or sets the line item identifier.
        /// </summary>
        /// <value>
        /// The line item identifier.
        /// </value>
        string LineItemId { get; set; }

        /// <summary>
        /// Gets or sets the service sub type.
        /// </summary>
        /// <value>
        /// The service sub type.
        /// </value>
        IContractServiceSubType ServiceSubType { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractServicePlan object implements.
    /// </summary>
    public interface IContractServicePlan : IEntity<IContractServicePlan>
    {
        /// <summary>
        /// Gets or sets the line item identifier.
        /// </summary>
        /// <value>
        /// The line item identifier.
        /// </value>
        string LineItemId { get; set; }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        int Frequency { get; set; }

        /// <summary>
        /// Gets or sets the contract.
        /// </summary>
        /// <value>
        /// The contract.
        /// </value>
        IContract Contract { get; set; }

        /// <summary>
        /// Gets or sets the service sub types.
        /// </summary>
        /// <value>
        /// The service sub types.
        /// </value>
        IList<IContractServiceSubType> SSTs { get; set; }

        /// <summary>
        /// Gets or sets the dates.
        /// </summary>
        /// <value>
        /// The dates.
        /// </value>
        IList<IContractTargetDate> Dates { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractServiceSubType object implements.
    /// </summary>
    public interface IContractServiceSubType : IEntity<IContractServiceSubType>
    {
        /// <summary>
        /// Gets or sets the sst code identifier.
        /// </summary>
        /// <value>
        /// The sst code identifier.
        /// </value>
        string SSTCode { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the item category.
        /// </summary>
        /// <value>
        /// The item category.
        /// </value>
        string ItemCategory { get; set; }

        /// <summary>
        /// Gets or sets the i objects.
        /// </summary>
        /// <value>
        /// The i objects.
        /// </value>
        IList<IContractServiceIObject> IObjects { get; set; }

        /// <summary>
        /// Gets or sets the service plan.
        /// </summary>
        /// <value>
        /// The service plan.
        /// </value>
        IContractServicePlan ServicePlan { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractTargetDate object implements.
    /// </summary>
    public interface IContractTargetDate : IEntity<IContractTargetDate>
    {
        /// <summary>
        /// Gets or sets the target date.
        /// </summary>
        /// <value>
        /// The target date.
        /// </value>
        DateTime TargetDate { get; set; }

        /// <summary>
        /// Gets or sets the service plan.
        /// </summary>
        /// <value>
        /// The service plan.
        /// </value>
        IContractServicePlan ServicePlan { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an IContractType object implements.
    /// </summary>
    public interface IContractType : IEntity<IContractType>
    {
        /// <summary>
        /// Gets or sets the contract type code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the contract type description.
        /// </summary>
        string Description { get; set; }
    }
}
