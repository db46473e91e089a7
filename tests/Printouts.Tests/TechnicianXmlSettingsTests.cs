/*
 * Checks that a settings provider resolved from a Windsor container, after
 * EnableXmlSettingsPrintoutContext points it at a plain XML file, reads values by view name and
 * key for a user and converts them to the requested type. Each test writes the shared SettingsXml
 * into its own TestFolder and disposes folder and container together. Values under
 * ApplicationSettings are looked up by their View's Name, while the UserDetails block is itself
 * asked for as a view.
 */
using System;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.XmlSettings;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// Job "Technician settings from XML" (056, joined through EnableXmlSettingsPrintoutContext).
    /// </summary>
    public class TechnicianXmlSettingsTests
    {
        /// <summary>
        /// Holds one UserDetails block and one view named Global Settings; the tests write it as
        /// T-17.xml and query for the user id T-17.
        /// </summary>
        internal const string SettingsXml =
            "<DRM><UserDetails><SignatureFile>AAEC</SignatureFile><FirstName>Ann</FirstName></UserDetails>" +
            "<ApplicationSettings><Application Name=\"MiraCal Plus\"><View Name=\"Global Settings\"><CompanyName>ACME Lab</CompanyName><Decimals>3</Decimals></View></Application></ApplicationSettings></DRM>";

        [Fact]
        public void A_setting_is_read_from_a_plain_settings_file_and_a_missing_one_is_reported()
        {
            using (var folder = new TestFolder())
            using (var container = new WindsorContainer())
            {
                var file = folder.Write("T-17.xml", SettingsXml);
                // The path returned by Write is the file the provider reads; Plain mode and a zero
                // TimeSpan are passed as given.
                container.EnableXmlSettingsPrintoutContext(file, EncryptionMode.Plain, TimeSpan.Zero);
                var provider = container.Resolve<IContractPrintoutSettingsProvider>();
                var user = new TestUser("T-17");

                Assert.Equal("ACME Lab", provider.GetSettingValue<string>("Global Settings", "CompanyName", user));
                Assert.Equal(3, provider.GetSettingValue<int>("Global Settings", "Decimals", user));
                Assert.Equal(new byte[] { 0, 1, 2 }, provider.GetSettingValue<byte[]>("UserDetails", "SignatureFile", user));

                // An unknown key and an unknown view both throw ArgumentException; for the key,
                // the message must name it.
                var missing = Assert.Throws<ArgumentException>(() => provider.GetSettingValue<string>("Global Settings", "Missing", user));
                Assert.Contains("Missing", missing.Message);
                Assert.Throws<ArgumentException>(() => provider.GetSettingValue<string>("No Such View", "CompanyName", user));
            }
        }

        [Fact]
        public void A_setting_is_read_as_a_nullable_type_that_has_no_converter_of_its_own()
        {
            using (var folder = new TestFolder())
            using (var container = new WindsorContainer())
            {
                container.EnableXmlSettingsPrintoutContext(folder.Write("T-17.xml", SettingsXml), EncryptionMode.Plain, TimeSpan.Zero);

                // Decimals is stored as the text 3 and must come back as 3m when asked for as
                // decimal?, a nullable target rather than a plain type.
                Assert.Equal(3m, container.Resolve<IContractPrintoutSettingsProvider>().GetSettingValue<decimal?>("Global Settings", "Decimals", new TestUser("T-17")));
            }
        }
    }

    /// <summary>
    /// Carries only the user id; ToString returns it, so the user prints as its id.
    /// </summary>
    [Serializable]
    public class TestUser : IContractPrintoutUserIdentity
    {
        public TestUser(string userId) => UserId = userId;

        public string UserId { get; }

        public override string ToString() => UserId;
    }
}
