/*
 * Flags choosing extra steps when registering a settings component.
 */
using System;

namespace PRIRONOR.CastleWindsor.Extensions.Config
{
    [Flags]
    public enum SettingsRegistrationOptions
    {
        None = 0,
        Validate = 1
    }
}
