/*
 * Contract for a cacheable entity naming a dimensioner type by a single string.
 */
using System;
using VALTEMEX.Core;
using System.ServiceModel;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IDimensionerType : IEntity<IDimensionerType>, ICacheable
    {
        // Type
        string Type { get; set; }
    }
}
