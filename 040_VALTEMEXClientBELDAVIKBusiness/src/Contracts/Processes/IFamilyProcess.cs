/*
 * Declares a single lookup that returns a family by its name.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IFamilyProcess
   {
      #region GET methods

      IFamily GetFamilyByName(string name);

      #endregion GET methods
   }
}
