/*
 * Declares a dimensioner type entity identified by a single Type string.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDimensionerType : IEntity<IDimensionerType>
    {
        string Type { get; set; }
    }
}
