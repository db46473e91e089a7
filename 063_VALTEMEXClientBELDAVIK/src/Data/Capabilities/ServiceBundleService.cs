/*
 * Reads service bundles with a description chosen for a three-letter language code. It also writes
 * downloaded bundles and their localizations through named commands, and deletes bundles together
 * with their localizations. Each read loads the bundle's ServiceBundleLocalization rows, casts
 * them to ILocalization and lets GetLocalizedDescription pick the text. That text is written onto
 * the entity's Description before the entity is returned. Every method opens and disposes its own
 * unit of work from the injected data access component.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ServiceBundleService : IServiceBundleService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceBundleService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IServiceBundle> GetAllServiceBundles(string threeLetterLanguageCode)
        {
            using (var unitOfWork = _dac.Open())
            {
                var servicebundles = unitOfWork.Query<ServiceBundle>().ToList();
                foreach (var serviceBundle in servicebundles)
                {
                    // Runs a separate localization query for each bundle, so the number of queries
                    // grows with the number of bundles.
                    serviceBundle.Description = unitOfWork.Query<ServiceBundleLocalization>().Where(x => x.ServiceBundle.Id == serviceBundle.Id).ToList().Cast<ILocalization>().ToList().GetLocalizedDescription(threeLetterLanguageCode);
                }
                return servicebundles.Cast<IServiceBundle>().ToList();
            }
        }

        public IServiceBundle GetServiceBundle(Identifier<IServiceBundle> id, string threeLetterLanguageCode)
        {
            using (var unitOfWork = _dac.Open())
            {
                var service = unitOfWork.Read<ServiceBundle>(id.Id);
                // Localizations are matched by the bundle's id and listed in memory before the
                // cast, so the description is chosen from a materialised list.
                var localizations = unitOfWork.Query<ServiceBundleLocalization>().Where(x => x.ServiceBundle.Id == service.Id).ToList().Cast<ILocalization>().ToList();
                service.Description = localizations.GetLocalizedDescription(threeLetterLanguageCode);

                return service;
            }
        }

        /// <summary>
        /// The download string is sent as the Code parameter, and the command's scalar long is
        /// returned unchanged.
        /// </summary>
        public long AddUpdateServiceBundleDownload(string download)
        {
            using (var unitOfWork = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    unitOfWork.GetParameter("Code", download)
                };
                return unitOfWork.ExecuteScalar<long>("AddUpdateServiceBundleDownload", parameters);
            }
        }

        /// <summary>
        /// The tuple items are, in order, the three-letter language code, the description, and the
        /// code of the bundle the localization belongs to.
        /// </summary>
        public long AddUpdateServiceBundleLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var unitOfWork = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    unitOfWork.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    unitOfWork.GetParameter("Description", download.Item2),
                    unitOfWork.GetParameter("ServiceBundleCode", download.Item3)
                };
                return unitOfWork.ExecuteScalar<long>("AddUpdateServiceBundleLocalizationDownload", parameters);
            }
        }

        public IServiceBundle GetServiceBundleByCode(string code, string threeLtterLanguageCode)
        {
            using (var unitOfWork = _dac.Open())
            {
                // FirstOrDefault can return null for an unknown code, and null is then returned.
                var serviceBundle = unitOfWork.Query<ServiceBundle>().FirstOrDefault(x => x.Code == code);
                if (serviceBundle == null)
                {
                    return null;
                }
                // The same localization lookup as in GetServiceBundle, run only once a bundle with
                // this code has been found.
                var localizations = unitOfWork.Query<ServiceBundleLocalization>().Where(x => x.ServiceBundle.Id == serviceBundle.Id).ToList().Cast<ILocalization>().ToList();
                serviceBundle.Description = localizations.GetLocalizedDescription(threeLtterLanguageCode);

                return serviceBundle;
            }
        }

        public void DeleteServiceBundle(string code)
        {
            using (var unitOfWork = _dac.Open())
            {
                // Localizations are deleted before the bundle they reference, matched through the
                // bundle code. This way no localization is left pointing at a removed bundle.
                foreach (var localization in unitOfWork.Query<ServiceBundleLocalization>().Where(l => l.ServiceBundle.Code == code))
                {
                    unitOfWork.Delete(localization);
                }
                    
                // SingleOrDefault throws when the code matches more than one bundle. An unknown
                // code leaves the bundle table untouched.
                var serviceBundle = unitOfWork.Query<ServiceBundle>().Where(m => m.Code == code).SingleOrDefault();
                if (serviceBundle != null)
                {
                    unitOfWork.Delete(serviceBundle);
                }
                
            }
        }

        public void DeleteServiceBundleLocalization(string code, string threeLetterLanguageCode)
        {
            using (var unitOfWork = _dac.Open())
            {
                // Removes only the localization for this bundle code and language; the bundle and
                // its other languages stay. SingleOrDefault throws if more than one such
                // localization exists.
                var serviceBundle = unitOfWork.Query<ServiceBundleLocalization>().Where(m => m.ServiceBundle.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (serviceBundle != null)
                {
                    unitOfWork.Delete(serviceBundle);
                }
            }
        }
    }
}
