/*
 * Finds the highest stored version. Each row's Name is parsed as a System.Version, after any name
 * with fewer than three dot-separated parts is prefixed with "0.". The result is null when no rows
 * exist.
 */
using System;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

using EVersion = VALTEMEX.Client.BELDAVIK.Data.Entities.Version;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class VersionService : IVersionService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;
       
        #endregion

        #region Constructor

        public VersionService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion
        
        #region Members

        public IVersion GetCurrentVersion()
        {
            using (var session = _dac.Open())
            {
                // All rows are loaded first, so the parsing below runs in memory on plain objects.
                var versions = session.Query<EVersion>().ToList().Select(x =>
                    {
                        //ensuring all versions have a x.x.x format
                        var version = x.Name;

                        // For example, "2.1" splits into 2 parts and becomes "0.2.1", which ranks
                        // below a stored "1.0.0".
                        if (version.Split(new[] { '.' }).Length < 3)
                        {
                            version = string.Format("0.{0}", version);
                        }                        
                          
                        // Each parsed Version is paired with its row, so the row can be returned
                        // after sorting by the parsed value.
                        return new Tuple<Version, IVersion>(new Version(version), x);        
                    }).ToList();

                // Versions compare part by part as numbers, so 1.10.0 ranks above 1.9.0, which a
                // plain string comparison would not do.
                return versions.Any() ? versions.OrderByDescending(x=>x.Item1).FirstOrDefault().Item2 : null;
            }
        }

        #endregion
    }
}
