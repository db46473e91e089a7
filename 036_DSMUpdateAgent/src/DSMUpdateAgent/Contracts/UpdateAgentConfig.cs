/*
 * Groups shared constants into nested static classes: numeric command codes, argument key strings,
 * and the service's identity and pipe names.
 */
namespace DSMUpdateAgent.Contracts;

public static class UpdateAgentConfig
{

    public static class Commands
    {
        public const int CommandRunManagerPatcher = 128;
        public const int CommandRunPatcher = 129;
        public const int CommandRunInstaller = 130;
        public const int CommandRunUninstaller = 131;

    }


    public static class Contract
    {
        /// <summary>
        /// These are string keys, the same type as the string-keyed dictionaries in the definition
        /// records.
        /// </summary>
        public const string UserArg = "USER_NAME";
        public const string SidArg = "USER_SID";
        public const string InstallArgsArg = "INSTALL_ARGS";
    }

    public static class Service
    {
        public const string ManufacturerName = "Synerex Alnolor";
        public const string ServiceName = "DSMUpdateAgent";
        public const string ServicePipeName = "DSMUpdateAgentService";
    }
}
