/*
 * Finds the newest stored version by parsing each version name as a System.Version and returning
 * the record with the largest value.
 */
using System;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{

    internal class VersionService : IVersionService
    {

        private readonly IDataAccessComponent _dac;

        public VersionService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IVersion GetCurrentVersion()
        {
            using (var da = _dac.Open())
            {
                var versions = da.Query<Entities.Version>().ToList().Select(x =>
                {
                    var versionString = x.Name;
                    // Names with fewer than three dot-separated parts get a leading zero part. For
                    // example, "2.1" becomes "0.2.1" and "3" becomes "0.3". A name that is not
                    // numeric makes the System.Version constructor throw.
                    if (versionString.Split('.').Length < 3) versionString = string.Format("0.{0}", versionString);
                    return new Tuple<System.Version, IVersion>(new System.Version(versionString), x);
                }).ToList();


                // An empty table returns null. Otherwise the versions are ordered by their parsed
                // values, and the record for the largest one is returned.
                return versions.Any() ? versions.OrderByDescending(x => x.Item1).FirstOrDefault().Item2 : null;
            }
        }
    }
}
