/*
 * Adds Castle Windsor registration helpers that build a settings component from app settings, a
 * dictionary or a name-value collection through a factory method. The factory runs when the
 * container creates the component, so values are read then rather than at registration. When the
 * Validate flag is set, the factory also resolves every registered ISettingsValidator for the
 * settings type and runs each one against the new settings. It throws on the first failure.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;

namespace PRIRONOR.CastleWindsor.Extensions.Config
{
    public static class SettingsComponentRegistrationExtensions
    {
        public static ComponentRegistration<TSettings> FromAppSettings<TSettings>(
            this ComponentRegistration<TSettings> registration, SettingsRegistrationOptions options = SettingsRegistrationOptions.None)
            where TSettings : class
        {
            if (registration == null) throw new ArgumentNullException("registration");

            // Without the Validate bit (for example None, value 0), the factory only reads
            // settings and resolves no validators.
            if (!options.HasFlag(SettingsRegistrationOptions.Validate))
            {
                return registration.UsingFactoryMethod(k => SettingsAdapter.Instance.ReadSettingsFromAppSettings<TSettings>());
            }

            // ConfigurationManager.AppSettings is a NameValueCollection, so this call binds to the
            // NameValueCollection overload below, not the IDictionary one.
            return registration.UsingFactoryMethod(k => CreateAndValidateSettings<TSettings>(k, ConfigurationManager.AppSettings));
        }

        /// <summary>
        /// Resolves the validators, reads the settings, then runs each validator in the order the
        /// kernel returned them. With no validators registered, the settings come back unchecked.
        /// The first invalid result throws ConfigErrorsException carrying that result's Error, and
        /// later validators are not run.
        /// </summary>
        static TSettings CreateAndValidateSettings<TSettings>(IKernel kernel, IDictionary values) where TSettings : class
        {
            var validators = kernel.ResolveAll<ISettingsValidator<TSettings>>();

            var settings = SettingsAdapter.Instance.ReadSettings<TSettings>(values);

            foreach (var validator in validators)
            {
                var result = validator.ValidateSettings(settings);

                if (!result.IsValid) throw new ConfigErrorsException(result.Error);
            }

            return settings;
        }

        /// <summary>
        /// Same steps as the IDictionary overload, for NameValueCollection sources.
        /// </summary>
        static TSettings CreateAndValidateSettings<TSettings>(IKernel kernel, NameValueCollection values) where TSettings : class
        {
            var validators = kernel.ResolveAll<ISettingsValidator<TSettings>>();

            var settings =  SettingsAdapter.Instance.ReadSettings<TSettings>(values);

            foreach (var validator in validators)
            {
                var result = validator.ValidateSettings(settings);

                if (!result.IsValid) throw new ConfigErrorsException(result.Error);
            }

            return settings;
        }

        public static ComponentRegistration<TSettings> FromDictionary<TSettings>(
            this ComponentRegistration<TSettings> registration, IDictionary values, SettingsRegistrationOptions options = SettingsRegistrationOptions.None)
            where TSettings : class
        {
            if (registration == null) throw new ArgumentNullException("registration");

            if (!options.HasFlag(SettingsRegistrationOptions.Validate))
            {
                // Only the dictionary reference is captured, so its contents are read each time
                // the factory runs.
                return registration.UsingFactoryMethod(k => SettingsAdapter.Instance.ReadSettings<TSettings>(values));
            }
            
            return registration.UsingFactoryMethod(k => CreateAndValidateSettings<TSettings>(k, values));
        }
        
        public static ComponentRegistration<TSettings> FromCollection<TSettings>(
            this ComponentRegistration<TSettings> registration, NameValueCollection values, SettingsRegistrationOptions options = SettingsRegistrationOptions.None)
            where TSettings : class
        {
            if (registration == null) throw new ArgumentNullException("registration");

            if (!options.HasFlag(SettingsRegistrationOptions.Validate))
            {
                return registration.UsingFactoryMethod(k => SettingsAdapter.Instance.ReadSettings<TSettings>(values));
            }

            return registration.UsingFactoryMethod(k => CreateAndValidateSettings<TSettings>(k, values));
        }
    }
}
