/*
 * Reads model types from the data store, opening a data access for each call and finishing each
 * query before that access is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ModelTypeService : IModelTypeService
    {
        private readonly IDataAccessComponent _dac;

        public ModelTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IModelType> GetAllModelTypes()
        {
            using (var dataAccess = _dac.Open())
            {
                // The identity Select changes nothing; the list is built before the cast, so the
                // query runs while the data access is open.
                return dataAccess.Query<ModelType>().Select(m => m).ToList().Cast<IModelType>().ToList();
            }
        }

        public IModelType GetModelTypeByName(string modelTypeName)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns the first type with exactly this name, or null when none matches.
                return dataAccess.Query<ModelType>().Where(m => m.Name == modelTypeName).FirstOrDefault();
            }
        }
    }
}
