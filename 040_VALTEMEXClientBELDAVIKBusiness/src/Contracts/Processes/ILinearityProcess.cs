/*
 * Declares creating, saving and deleting a linearity, and finding the one tied to a model weighing
 * configuration identifier.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface ILinearityProcess
   {
      ILinearity InitializeLinearity();

      ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

      ILinearity SaveLinearity(ILinearity linearity, bool loadAll = true);

      void DeleteLinearity(ILinearity linearity);
   }
}
