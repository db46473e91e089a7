/*
 * Declares creating, saving and deleting a repeatability, and finding the one tied to a model
 * weighing configuration identifier. Saving takes a loadAll flag that defaults to true.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IRepeatabilityProcess
   {
      IRepeatability InitializeRepeatability();

      IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

      IRepeatability SaveRepeatability(IRepeatability repeatability, bool loadAll = true);

      void DeleteRepeatability(IRepeatability repeatability);
   }
}
