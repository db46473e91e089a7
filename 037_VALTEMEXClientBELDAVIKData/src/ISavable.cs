/*
 * Lets an object save itself through a given data access session and return a long.
 */
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data
{
  internal interface ISavable
  {
    long Save(IDataAccess session);
  }
}
