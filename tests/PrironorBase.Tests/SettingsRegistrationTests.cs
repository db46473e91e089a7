/*
 * Checks that a settings interface registered from a dictionary of strings comes out with typed
 * properties and is checked by a registered validator before a dependent component is built.
 * CreateContainer registers the validator, the settings and the client together; with
 * SettingsRegistrationOptions.Validate, a negative RetryCount makes resolving the client fail.
 */
using System;
using System.Collections;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions.Config;
using Xunit;

namespace PrironorBase.Tests
{
    public interface IExampleServiceSettings
    {
        Uri ServiceUri { get; }
        int RetryCount { get; }
    }

    public class ExampleServiceClient
    {
        public ExampleServiceClient(IExampleServiceSettings settings) => Settings = settings;
        public IExampleServiceSettings Settings { get; }
    }

    public class RetryCountValidator : ISettingsValidator<IExampleServiceSettings>
    {
        /// <summary>
        /// Zero passes; only a negative count fails, with a message naming RetryCount.
        /// </summary>
        public ValidationResult ValidateSettings(IExampleServiceSettings settings) =>
            settings.RetryCount >= 0 ? ValidationResult.Valid : ValidationResult.Invalid("RetryCount must not be negative");
    }

    public class SettingsRegistrationTests
    {
        /// <summary>
        /// Each call builds a fresh container, so the valid and invalid cases share no resolved
        /// settings; the caller disposes it.
        /// </summary>
        private static WindsorContainer CreateContainer(IDictionary values)
        {
            var container = new WindsorContainer();
            container.Register(
                Component.For<ISettingsValidator<IExampleServiceSettings>>().ImplementedBy<RetryCountValidator>(),
                Component.For<IExampleServiceSettings>().FromDictionary(values, SettingsRegistrationOptions.Validate),
                Component.For<ExampleServiceClient>());
            return container;
        }

        [Fact]
        public void Settings_from_a_dictionary_reach_the_component_and_an_invalid_value_is_refused()
        {
            // All values are strings: "3" must arrive as the int 3 and the URI text as a Uri.
            using (var container = CreateContainer(new Hashtable { ["ServiceUri"] = "http://127.0.0.1:8080/svc", ["RetryCount"] = "3" }))
            {
                var client = container.Resolve<ExampleServiceClient>();
                Assert.Equal(new Uri("http://127.0.0.1:8080/svc"), client.Settings.ServiceUri);
                Assert.Equal(3, client.Settings.RetryCount);
            }

            using (var container = CreateContainer(new Hashtable { ["ServiceUri"] = "http://127.0.0.1:8080/svc", ["RetryCount"] = "-1" }))
            {
                // Record.Exception captures whatever the resolution throws; the checks use
                // GetBaseException so the innermost ConfigErrorsException is examined even if it
                // arrives wrapped.
                var ex = Record.Exception(() => container.Resolve<ExampleServiceClient>());
                Assert.NotNull(ex);
                Assert.IsType<ConfigErrorsException>(ex.GetBaseException());
                Assert.Contains("RetryCount", ex.GetBaseException().Message);
            }
        }
    }
}
