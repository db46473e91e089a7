/*
 * Reads model types through a data access session opened and disposed on each call, returning
 * either every type or the first one with a given name.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    internal class ModelTypeService : IModelTypeService {
        private readonly IDataAccessComponent _dac;

        public ModelTypeService( IDataAccessComponent dac ) {
            _dac = dac;
        }

        public IList<IModelType> GetAllModelTypes() {
            using ( var dataAccess = _dac.Open() ) {
                // Select(m => m) is an identity projection, and the list is built before the
                // session is disposed.
                return dataAccess.Query<ModelType>().Select( m => m ).ToList().Cast<IModelType>().ToList();
            }
        }

        public IModelType GetModelTypeByName( string modelTypeName ) {
            using ( var dataAccess = _dac.Open() ) {
                // Exact name match; null when none exists, and the first row returned when names
                // repeat.
                return dataAccess.Query<ModelType>().Where( m => m.Name == modelTypeName ).FirstOrDefault();
            }
        }
    }
}
