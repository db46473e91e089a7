namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// Works on IContract from the data layer's entities namespace rather than a business entity
    /// interface.
    /// </summary>
    public interface IContractProcess
    {
        #region Public Methods and Operators
        /// <summary>
        /// Gets the list of contracts along with the service providers of the assignment.
        /// </summary>
        /// <param name="assignmentId">
        ///   The assignment id.
        /// </param>
        /// <returns>
        /// List of contracts&#39; service provider.
        /// </returns>
        IList<IContract> GetContractsForAssignment(string assignmentId);

        /// <summary>
        /// Gets the contract list and its IObjects for the specified assignment and serial number.
        /// </summary>
        /// <param name="assignmentNumber">The assignment number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns></returns>
        IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber,
            string serialNumber);

        /// <summary>
        /// Removes the contract for assignment.
        /// </summary>
        /// <param name="assignmentNumber">
        /// The assignment number.
        /// </param>
        /// <param name="sapContractId">
        /// The SAP Contract Id.
        /// </param>
        void RemoveContractForAssignment(string assignmentNumber, string sapContractId);

        /// <summary>
        /// Adds or updates the contract.
        /// </summary>
        /// <param name="contract">
        /// The contract.
        /// </param>
        /// <returns>
        /// The Id of GU ID of the added/updated contract.
        /// </returns>
        long AddUpdateContract(IContract contract);

        /// <summary>
        /// Takes no assignment or serial number filter, unlike the other reads here.
        /// </summary>
        IList<IContract> GetAllContractDetails();

        #endregion
    }
}
