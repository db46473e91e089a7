/*
 * Reads class records through the injected data access component, either all of them or the one
 * with a given name, and opens and disposes a new session for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data;
using VALTEMEX.Data.Core;
using System.Data;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	/// <summary>
	/// Provides an IClassService implementation.
	/// </summary>
    internal class ClassService : IClassService
    {
         // VARIABLES ///////////////////////////////////////////////////
        private readonly IDataAccessComponent _dac;

		// CONSTRUCTORS ////////////////////////////////////////////////

		/// <summary>
		/// Creates a new instance of an ClassService class.
		/// </summary>
        public ClassService(IDataAccessComponent dac) { _dac = dac; }


        // METHODS /////////////////////////////////////////////////////
        
        
        public IList<IClass> GetAllClasses()
        {
            using (var db = _dac.Open())
            {
                // The entities are loaded into a list and cast to IClass; the Select(c => c)
                // projection returns each row unchanged.
                return
                    db.Query<Class>()
                        .Select(c => c)
                        .ToList()
                        .Cast<IClass>()
                        .ToList();


            }
        }

        public IClass GetClassByName(string name)
        {
            using (var db = _dac.Open())
            {
                // FirstOrDefault returns the first class whose name equals the argument, or null
                // when none matches.
                return db.Query<Class>()
                    .Where(c => c.Name == name)
                    .FirstOrDefault();
            }
        }

    }
}
