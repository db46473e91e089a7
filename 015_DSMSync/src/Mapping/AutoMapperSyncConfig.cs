/*
 * Registers the two automatic-weighing configuration profiles with the shared mapper setup, then
 * has AutoMapper's static Mapper assert its configuration is valid.
 */
using AutoMapper;

namespace DSMSync.Mapping {
	public static class AutoMapperSyncConfig {
		public static void Configure() {
			DSMUtilities.SharedMapperConfiguration.Initialize(cfg => {
				cfg.AddProfile(new DeviceAutomaticWeighingConfigurationProfile());
				cfg.AddProfile(new ModelAutomaticWeighingConfigurationProfile());
			});
			Mapper.AssertConfigurationIsValid();
		}
	}
}
