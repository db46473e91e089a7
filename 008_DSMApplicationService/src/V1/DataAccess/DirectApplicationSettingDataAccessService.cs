/*
 * Reads, counts, inserts, updates and deletes application settings keyed by an application name
 * and two keys, with IsTechnicianSpecific telling a local row from a global one. Every read or
 * count of local settings first runs a cleanup that collapses duplicate rows for the same key
 * triple into one local row and deletes the rest. Each method and the cleanup get their own
 * connection from the base class, so the Update and Delete calls made during cleanup run on
 * connections separate from the one that found the duplicates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Castle.Core.Logging;
using Dapper;
using Dapper.Contrib.Extensions;
using DSMApplication.Service.V1.DataAccess.Entities;
using VALTEMEX.Data.Core;

namespace DSMApplication.Service.V1.DataAccess
{
    public class DirectApplicationSettingDataAccessService : DirectDataAccessService, IApplicationSettingDataAccessService
    {
        /// <summary>
        /// Defaults to a no-op logger, so the cleanup warnings can be written even when no logger
        /// is injected.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public DirectApplicationSettingDataAccessService(IDataConfigurationReader dataConfigurationReader) : base(dataConfigurationReader)
        {
        }

        /// <summary>
        /// Looks up every row for the key triple, whatever its local flag, and does nothing when
        /// there are one or no rows. With duplicates it keeps one survivor: the single local row if
        /// exactly one exists, otherwise the row whose Value parses to the largest integer. The
        /// survivor is forced to local and every other row is deleted, so afterwards exactly one
        /// row exists for the triple and it is local.
        /// </summary>
        private void ChangeGlobalToLocal(string appName, string key1, string key2)
        {
            using (var conn = OpenConnection())
            {
                var foundSettings = conn.Query<ApplicationSetting>(
                    "SELECT * FROM ApplicationSetting WHERE Application = @appName AND Key1 = @key1 AND Key2 = @key2",
                    new
                    {
                        appName = appName,
                        key1 = key1,
                        key2 = key2
                    }).ToArray();


                if (foundSettings.Length > 1)
                {
                    ApplicationSetting remaining;

                    var fixedOnes = foundSettings.Where(s => s.IsTechnicianSpecific).ToArray();
                    // Zero or several local rows leave no clear winner, so the numeric value
                    // decides. For example, global rows with Values "5", "12" and "abc" parse to
                    // 5, 12 and 0, so the "12" row survives. On a tie, OrderByDescending keeps the
                    // query order and the earliest row wins.
                    if (fixedOnes.Length == 0 || fixedOnes.Length > 1)
                    {
                        remaining = foundSettings.OrderByDescending(s =>
                        {
                            // A Value that does not parse leaves converted at 0, so non-numeric
                            // settings rank as zero.
                            int.TryParse(s.Value, out int converted);
                            return converted;
                        }).First();
                    }
                    else
                    {
                        remaining = fixedOnes.First();
                    }

                    Logger.WarnFormat("Found duplicates for setting {0}.{1}.{2}", appName, key1, key2);

                    // Marking the survivor local is what turns a global duplicate into a local
                    // setting. DataHasChanged is set before Update writes the row, and Update also
                    // stamps LastUpdateTimeUtc.
                    if (remaining.IsTechnicianSpecific == false)
                    {
                        remaining.IsTechnicianSpecific = true;
                        remaining.DataHasChanged = true;
                        Update(remaining);
                        Logger.WarnFormat(
                            $"Changing setting id = {remaining.ApplicationSettingId} :: " +
                            $"{remaining.Application}.{remaining.Key1}.{remaining.Key2} = {remaining.Value} to local");
                    }

                    // Every row other than the survivor is deleted, whether global or local, each
                    // through Delete on its own connection.
                    foreach (var toRemove in foundSettings.Where(s => s.ApplicationSettingId != remaining.ApplicationSettingId))
                    {
                        Delete(toRemove);
                        Logger.WarnFormat(
                            $"Removed duplicated {(toRemove.IsTechnicianSpecific ? "local" : "global")} setting id = {toRemove.ApplicationSettingId} :: " +
                            $"{toRemove.Application}.{toRemove.Key1}.{toRemove.Key2} = {toRemove.Value}");
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty key part. With isGlobal true it returns
        /// rows whose IsTechnicianSpecific is false. With isGlobal false it returns local rows, but
        /// only after the duplicate cleanup has run, so a local read can write to the table.
        /// </summary>
        public IEnumerable<ApplicationSetting> Get(string appName, string key1, string key2, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException(nameof(appName));
            }

            if (string.IsNullOrEmpty(key1))
            {
                throw new ArgumentNullException(nameof(key1));
            }

            if (string.IsNullOrEmpty(key2))
            {
                throw new ArgumentNullException(nameof(key2));
            }

            if (!isGlobal)
            {
                ChangeGlobalToLocal(appName, key1, key2);
            }

            using (var conn = OpenConnection())
            {
                // Dapper's Query buffers by default, so all rows are read before the using block
                // disposes the connection.
                return conn.Query<ApplicationSetting>(
                    "SELECT * FROM ApplicationSetting WHERE Application = @appName AND Key1 = @key1 AND Key2 = @key2 AND IsTechnicianSpecific = @techSpecific",
                    new
                    {
                        appName = appName,
                        key1 = key1,
                        key2 = key2,
                        techSpecific = !isGlobal
                    });
            }
        }

        /// <summary>
        /// Uses the same filter as Get but returns only the row count. Because a local count first
        /// runs the cleanup, it can only be 0 or 1.
        /// </summary>
        private int Count(string appName, string key1, string key2, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException(nameof(appName));
            }

            if (string.IsNullOrEmpty(key1))
            {
                throw new ArgumentNullException(nameof(key1));
            }

            if (string.IsNullOrEmpty(key2))
            {
                throw new ArgumentNullException(nameof(key2));
            }

            if (!isGlobal)
            {
                ChangeGlobalToLocal(appName, key1, key2);
            }

            using (var conn = OpenConnection())
            {
                return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM ApplicationSetting WHERE Application = @appName AND Key1 = @key1 AND Key2 = @key2 AND IsTechnicianSpecific = @techSpecific",
                    new
                    {
                        appName = appName,
                        key1 = key1,
                        key2 = key2,
                        techSpecific = !isGlobal
                    });
            }
        }

        public bool Exists(string appName, string key1, string key2, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException(nameof(appName));
            }

            if (string.IsNullOrEmpty(key1))
            {
                throw new ArgumentNullException(nameof(key1));
            }

            if (string.IsNullOrEmpty(key2))
            {
                throw new ArgumentNullException(nameof(key2));
            }

            // Any count above zero means the setting exists. With isGlobal false this path also
            // triggers the cleanup through Count.
            return Count(appName, key1, key2, isGlobal) > 0;
        }

        public void Insert(ApplicationSetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException(nameof(setting));
            }

            using (var conn = OpenConnection())
            {
                // The timestamp is set on the caller's object, so that instance carries the new
                // UTC time after the call.
                setting.LastUpdateTimeUtc = DateTime.UtcNow;
                conn.Insert(setting);
            }
        }

        public void Update(ApplicationSetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException(nameof(setting));
            }

            using (var conn = OpenConnection())
            {
                setting.LastUpdateTimeUtc = DateTime.UtcNow;
                conn.Update(setting);
            }
        }

        public void Delete(ApplicationSetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException(nameof(setting));
            }

            using (var conn = OpenConnection())
            {
                conn.Delete(setting);
            }
        }
    }
}
