/*
 * Declares read-only lookups for sensitivity drift units of measure: the full list, one by typed
 * id, or one by name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISensitivityDriftUnitOfMeasureProcess
    {
        IList<ISensitivityDriftUnitOfMeasure> GetAllSensitivityDriftUnitOfMeasures();
        ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasure(Identifier<ISensitivityDriftUnitOfMeasure> id);
        ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasureByName(string name);
    }
}
