/*
 * Declares an enum whose only member is TechnicianConfigurationFile.
 */
namespace VALTEMEX.WPF.Core.DataModels
{
    public enum SettingTranslatableType
    {
        TechnicianConfigurationFile
    }
}
