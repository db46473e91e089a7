/*
 * Declares read-only access to sensitivity drift units of measure: the full list, one by
 * identifier, or one by name. None of the three methods writes units.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISensitivityDriftUnitOfMeasureService
    {
        IList<ISensitivityDriftUnitOfMeasure> GetAllSensitivityDriftUnitOfMeasures();

        ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasure(Identifier<ISensitivityDriftUnitOfMeasure> id);

        ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasureByName(string name);
    }
}
