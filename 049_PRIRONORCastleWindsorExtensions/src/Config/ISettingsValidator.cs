/*
 * Contract for checks run against a freshly read settings object.
 */
namespace PRIRONOR.CastleWindsor.Extensions.Config
{
    public interface ISettingsValidator<in TSettings> where TSettings : class
    {
        ValidationResult ValidateSettings(TSettings settings);
    }
}
