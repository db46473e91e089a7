/*
 * A test sample entity with a quantity and string fields for type, material, size, certification
 * and IPAC, validated via IValidate.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for TestSample.
    /// </summary>
    [ContractClass(typeof(TestSampleContracts))]
    public interface ITestSample : IEntity<ITestSample>, IValidate
    {
        int Quantity { get; set; }

        string Type { get; set; }

        string Material { get; set; }

        string Size { get; set; }

        /// <summary>
        /// Certified is a string, not a bool.
        /// </summary>
        string Certified { get; set; }

        string IPAC { get; set; }
    }
}
