/*
 * Declares the storage contract for application settings. Lookups and existence checks are keyed
 * by application name, two keys and a global flag, and whole setting entities are inserted,
 * updated or deleted.
 */
using System.Collections.Generic;
using DSMApplication.Service.V1.DataAccess.Entities;
using Dapper;
using Dapper.Contrib.Extensions;


namespace DSMApplication.Service.V1.DataAccess
{
	public interface IApplicationSettingDataAccessService
	{
		/// <summary>
		/// Returns a sequence, so one key combination may match several settings or none.
		/// </summary>
		IEnumerable<ApplicationSetting> Get(string appName, string key1, string key2, bool isGlobal);
		bool Exists(string appName, string key1, string key2, bool isGlobal);
		void Insert(ApplicationSetting setting);
		void Update(ApplicationSetting setting);
		void Delete(ApplicationSetting setting);
	}
}
