/*
 * Keeps environmental factors, their per-language descriptions and their links to devices in the
 * store, largely through sync calls keyed by code. Each public method opens and disposes its own
 * data-access scope from the injected component, and helpers such as Get and GetLocalization open
 * another scope when they are called from inside a method. A device link is removed from the store
 * only once it is both marked Deleted and Synchronized, and the sweep in AssignToDevice checks for
 * that.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    #region Assemblies

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Contracts.Capabilities;
    using Contracts.Entities;
    using VALTEMEX.Data.Core;
    using NHibernate.Linq;
    using Entities;

    #endregion

    internal class EnvironmentalFactorService : IEnvironmentalFactorService
    {
        private readonly IDataAccessComponent _dac;
        public EnvironmentalFactorService(IDataAccessComponent dac)
        {
            if (dac == null)
                throw new ArgumentNullException("dac");

            _dac = dac;
        }

        public IList<IEnvironmentalFactor> GetAll()
        {
            using (var da = _dac.Open())
                return da.Query<EnvironmentalFactor>().Cast<IEnvironmentalFactor>().ToList();
        }

        public void DeleteFromSync(string code)
        {
            using(var da = _dac.Open())
            {
                // Get opens a separate scope to find the factor by code, and its result is handed
                // to this scope's Delete.
                var environmentalFactor = Get(code);
                da.Delete(environmentalFactor);
            }
        }

        public void DeleteDeviceEnvironmentalFactor(IDeviceEnvironmentalFactor deviceEnvironmentalFactor)
        {
            using(var da = _dac.Open())
                da.Delete(deviceEnvironmentalFactor);
        }

        public IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            using (var da = _dac.Open())
            {
                var localizations = (from loc in da.Query<EnvironmentalFactorLocalization>()
                                         where loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode
                                         select loc).ToList();
                    
                // Falls back to the default language, matched by its two-letter code, only when
                // the requested language has no descriptions at all; a partly translated language
                // gets no per-item fallback.
                if(!localizations.Any())
                    localizations = (from loc in da.Query<EnvironmentalFactorLocalization>()
                                        where loc.Language.TwoLetterLanguageCode == twoLetterDefaultLanguageCode
                                        select loc).ToList();

                return localizations.Cast<IEnvironmentalFactorLocalization>().ToList();
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using(var da = _dac.Open())
            {
                var localization = GetLocalization(code, threeLetterLanguageCode);
                // A missing localization is skipped, so a repeated delete does nothing.
                if (localization != null)
                    da.Delete(localization);
            }
        }

        public void AddUpdateFromSync(string code)
        {
            using (var da = _dac.Open())
            {
                // Reuses the factor Get finds when it is the concrete entity type, otherwise
                // builds a new one with only the code; SaveOrUpdate inserts or updates to match,
                // and Flush writes it before the scope closes.
                var env = Get(code) as EnvironmentalFactor ?? new EnvironmentalFactor {Code = code};
                da.Session.SaveOrUpdate(env);
                da.Session.Flush();
            }
        }

        public void AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using(var da = _dac.Open())
            {
                // lang is null when no Language has that three-letter code.
                var lang = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                var existing = GetLocalization(code, threeLetterLanguageCode);
                // An existing row for this code and language is updated and the method returns, so
                // repeat calls update that row rather than add a new one.
                if(existing != null)
                {
                    existing.Description = description;
                    da.Session.Update(existing);
                    da.Session.Flush();
                    return;
                }

                // If no factor has the code, Get returns null and the new row's factor link is
                // null.
                var newLocalization = new EnvironmentalFactorLocalization
                                      {
                                          Language = lang,
                                          Description = description,
                                          EnvironmentalFactor = Get(code) as EnvironmentalFactor,
                                      };

                da.Session.Save(newLocalization);
                da.Session.Flush();
            }
        }

        public IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId)
        {
            using (var da = _dac.Open())
                return da.Query<DeviceEnvironmentalFactor>()
                         .Where(x => x.Device.Id == deviceId).Cast<IDeviceEnvironmentalFactor>().ToList();
        }

        /// <summary>
        /// Assigns environmental factors to device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="environmentalFactorCodes">Environmental factor codes. First items value in dictionary represents environmental factor code. Second items value in dictionary represents whether to delete the relation between the device and the environmental factor. false - Will create or update value in DeviceEnvironmentalFactor. true - will delete existing DeviceEnvironmentalFactor.</param>
        public long AssignToDevice(long deviceId, Dictionary<string, bool> environmentalFactorCodes, bool synchronized)
        {
            using (var da = _dac.Open())
            {
                // Returns -1 and changes nothing when the device id is unknown; otherwise it
                // returns the device's id.
                var device = da.Query<Device>().FirstOrDefault(x => x.Id == deviceId);
                if (device == null)
                    return -1;

                // Each entry is an upsert: an existing link for this device and code takes Deleted
                // from the entry's value and Synchronized from the argument, otherwise a new link
                // is saved with those flags.
                foreach (var code in environmentalFactorCodes)
                {
                    var existingEnvironmentalFactor = da.Query<DeviceEnvironmentalFactor>()
                                                        .FirstOrDefault(x => x.Device.Id == deviceId && x.EnvironmentalFactor.Code == code.Key);

                    if(existingEnvironmentalFactor != null)
                    {
                        existingEnvironmentalFactor.Deleted = code.Value;
                        existingEnvironmentalFactor.Synchronized = synchronized;
                        da.Save(existingEnvironmentalFactor);
                    }
                    else
                    {
                        var environmentalFactor = da.Query<EnvironmentalFactor>().FirstOrDefault(x => x.Code == code.Key);
                        da.Save(new DeviceEnvironmentalFactor
                                {
                                   Device = device,
                                   EnvironmentalFactor = environmentalFactor,
                                   Synchronized = synchronized,
                                   Deleted = code.Value
                                });
                    }
                }

                // Removes every link in the table, for any device, that is both synchronized and
                // marked deleted. Example: {"A": false, "B": true} with synchronized true marks B
                // and removes it here while A stays; with synchronized false, B stays marked until
                // SetAsSynchronized runs and a later call sweeps it.
                var toRemove = da.Query<DeviceEnvironmentalFactor>().Where(x => x.Synchronized && x.Deleted).ToList();
                foreach (var deviceEnvironmentalFactor in toRemove)
                    da.Delete(deviceEnvironmentalFactor);

                return device.Id;
            }
        }

        public IEnvironmentalFactorLocalization GetLocalization(string code, string threeLetterLanguageCode)
        {
            using (var da = _dac.Open())
                return da.Query<EnvironmentalFactorLocalization>()
                         .FirstOrDefault(loc => loc.EnvironmentalFactor.Code == code && loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
        }

        public IEnvironmentalFactor Get(string code)
        {
            using (var da = _dac.Open())
                return da.Query<EnvironmentalFactor>().FirstOrDefault(envFactors => envFactors.Code == code);
        }

        public IList<IDeviceEnvironmentalFactor> GetBySynchronized(bool synchronized)
        {
            using (var da = _dac.Open())
                return da.Query<DeviceEnvironmentalFactor>().Where(def => def.Synchronized == synchronized).Cast<IDeviceEnvironmentalFactor>().ToList();
        }

        public void SetAsSynchronized(long deviceId)
        {
            using (var da = _dac.Open())
            {
                // Marks every link of the device as synchronized, including those flagged Deleted,
                // then flushes once after the loop; the flagged links are removed by the next
                // AssignToDevice sweep.
                var deviceEnvironmentalFactors = da.Query<DeviceEnvironmentalFactor>().Where(def => def.Device.Id == deviceId).ToList();

                foreach (var deviceEnvironmentalFactor in deviceEnvironmentalFactors)
                {
                    deviceEnvironmentalFactor.Synchronized = true;
                    da.Session.Save(deviceEnvironmentalFactor);
                }

                da.Session.Flush();
            }
        }
    }
}
