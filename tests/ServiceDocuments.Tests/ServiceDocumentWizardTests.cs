/*
 * Drives ServiceDocumentWizardViewModel through its pages when the wizard is started for a device.
 * SetUpWizardEnvironment prepares everything the wizard reads, at most once per run. That means a
 * master configuration with one report type, plus the type's manifest and UI file. It also writes
 * a translations file and encrypted user files naming the technician's providers and default
 * provider. Finally it registers container fakes for the device and queue processes. RunWizard
 * then steps from report type to devices to settings and back, checking which commands are enabled
 * on each page.
 */
using System.IO;
using System.Linq;
using Castle.MicroKernel.Registration;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.ViewModel;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using Tests.Shared;
using Xunit;

namespace ServiceDocuments.Tests
{
    public class ServiceDocumentWizardTests
    {
        [Fact]
        public void StartedForADeviceTheWizardOffersTheReportTypeFirstGoesOnOnlyOnceOneIsChosenAndAdvancesInOrder()
        {
            WpfTypesForMono.Install();
            TestEnvironment.Ensure();
            SetUpWizardEnvironment();

            RunWizard();
        }

        private static void RunWizard()
        {
            // The customer and serial match the fake device process, which answers only for
            // "SN42". The same false is passed to GetServiceDocumentConfigDirectory in the setup.
            var wizard = new ServiceDocumentWizardViewModel(false, new DeviceInputModeData { CustomerID = "C-1", DeviceSerialNumber = "SN42" });

            var reportType = Assert.IsType<SelectReportTypePageViewModel>(wizard.CurrentPage);
            // Next is disabled, and executing it anyway leaves the same page instance in place.
            Assert.False(wizard.NextCommand.CanExecute(null));
            wizard.NextCommand.Execute(null);
            Assert.Same(reportType, wizard.CurrentPage);

            // Single fails unless exactly one approved type is offered; the setup writes only
            // WIZDOC.
            reportType.SelectedServiceDocument = reportType.ApprovedServiceDocuments.Single();
            Assert.True(wizard.NextCommand.CanExecute(null));
            wizard.NextCommand.Execute(null);

            // Started from a device, the input-file page is skipped: the device is the document's.
            var devices = Assert.IsType<SelectDevicesPageViewModel>(wizard.CurrentPage);
            Assert.Equal("SN42", devices.Devices.Single().SerialNumber);
            wizard.NextCommand.Execute(null);

            var settings = Assert.IsType<ReportSettingsPageViewModel>(wizard.CurrentPage);
            // ENU is the only translation language in the manifest, and SP01 is the default
            // provider in the technician's user file.
            Assert.Equal("ENU", settings.SelectedLanguage);
            Assert.Equal("SP01", settings.SelectedServiceProvider.ID);
            // Settings is the last page here: Next is unavailable and Finish is enabled.
            Assert.False(wizard.CanMoveNext);
            Assert.True(wizard.FinishCommand.CanExecute(null));

            wizard.BackCommand.Execute(null);
            // Back returns the very same devices page object, so the wizard keeps its page view
            // models rather than rebuilding them.
            Assert.Same(devices, wizard.CurrentPage);
        }

        /// <summary>
        /// Static because the files and container registrations persist for the whole run.
        /// </summary>
        private static bool _setUp;

        /// <summary>
        /// One report type with its manifest, DSM's translations, the technician's user files (the providers and default
        /// provider the pages offer), and the device the wizard is started for.
        /// </summary>
        private static void SetUpWizardEnvironment()
        {
            // The flag is not locked, which is fine only because TestEnvironment turns off
            // parallel test runs.
            if (_setUp)
                return;
            _setUp = true;

            Directory.CreateDirectory(TestEnvironment.ServiceDocumentsFolder);
            // Removing a staged file leaves the current file written next as the one that gets
            // read.
            File.Delete(ServiceDocumentsCommonConstants.NewMasterconfigFilePath);
            File.WriteAllText(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath,
                "<masterconfiguration><servicedocuments><servicedocument id=\"30\" name=\"WIZDOC\" title=\"Wizard document\" servicetool=\"DSM\" version=\"1\" dsmminversion=\"0.0\">" +
                "<configuration><masterfile>manifest.xml</masterfile><sync>true</sync></configuration></servicedocument></servicedocuments></masterconfiguration>");
            // The folder comes from the view model's own method, so it is the same folder the
            // wizard reads from.
            var documentFolder = ServiceDocumentWizardViewModel.GetServiceDocumentConfigDirectory("WIZDOC", false);
            Directory.CreateDirectory(documentFolder);
            // The manifest names ui.xml, report.rpt and WIZDOC_ENU.xml; of these, only ui.xml is
            // written here.
            File.WriteAllText(Path.Combine(documentFolder, "manifest.xml"),
                "<ServiceDocument><ServiceDocumentDefinition><AllowMultipleDevices>false</AllowMultipleDevices><UITemplate>ui.xml</UITemplate>" +
                "<ReportTemplate>report.rpt</ReportTemplate></ServiceDocumentDefinition>" +
                "<Translations><TranslationFile Language=\"ENU\">WIZDOC_ENU.xml</TranslationFile></Translations></ServiceDocument>");
            File.WriteAllText(Path.Combine(documentFolder, "ui.xml"), "<UI />");

            // DSM's translations, which the report type's configuration reloads its own into.
            var translations = DSMUtilities.StaticUtilities.LocalUserAppDataPath + "/DSM/Translations";
            Directory.CreateDirectory(translations);
            // The translations file holds one key=value line.
            File.WriteAllLines(Path.Combine(translations, "ENU-Translations.dat"), new[] { "COMMON_LOADING=Loading..." });

            var userConfig = DSMUtilities.StaticUtilities.LocalUserAppDataConfigPath;
            // The user files are written through Encryption.Encrypt, so the code under test must
            // read them back decrypted. The second file is named after the technician id.
            File.WriteAllText(Path.Combine(userConfig, "DSMUsers.xml"), Encryption.Encrypt(
                "<Users><User technicianID=\"" + TestEnvironment.TechnicianId + "\"><ServiceTools /></User></Users>"));
            // DefaultServiceProvider SP01 is the only provider in the list, which is what the
            // settings page is expected to preselect.
            File.WriteAllText(Path.Combine(userConfig, TestEnvironment.TechnicianId + ".xml"), Encryption.Encrypt(
                "<DRM><UserDetails><TechnicianID>" + TestEnvironment.TechnicianId + "</TechnicianID><IsDirectTechnician>1</IsDirectTechnician><FirstName>Ana</FirstName>" +
                "<LastName>Field</LastName><ActiveDirectoryID>afield</ActiveDirectoryID><DefaultServiceProvider>SP01</DefaultServiceProvider></UserDetails>" +
                "<ApplicationSettings><Application Name=\"DSM\"><ConfigurationSettings><ServiceProviders><ServiceProvider><ServiceProviderID>SP01</ServiceProviderID>" +
                "<ServiceProviderName>Service One</ServiceProviderName><ServiceTerritory>North</ServiceTerritory></ServiceProvider></ServiceProviders>" +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>"));

            // CustomerLocationNumber "C-1" matches the CustomerID the wizard is started with.
            var customer = Fake.Of<ICustomer>(null, ("CustomerLocationNumber", "C-1"));
            // A device comes back only when the second argument is "SN42"; every other call or
            // serial gets null.
            Container.Current.RegisterInstance(Fake.Of<IDeviceProcess>(call =>
                call.Method.Name == nameof(IDeviceProcess.GetDeviceByCustomerAndSerialNumber) && (string)call.Arguments[1] == "SN42"
                    ? Fake.Of<IDevice>(null, ("SerialNumber", "SN42"), ("Customer", customer))
                    : null));
            // The queue process of the test environment, which also hands out new queue entries.
            var queues = Container.Current.Resolve<IServiceDocumentQueueProcess>();
            Container.Current.RegisterInstance(Fake.Of<IServiceDocumentQueueProcess>(call =>
                call.Method.Name == nameof(IServiceDocumentQueueProcess.InitializeServiceDocumentQueue)
                    ? Fake.Of<IServiceDocumentQueue>()
                    : call.Method.Invoke(queues, call.Arguments)));
            // A fake printout info provider is added only when Windsor has none, so an existing
            // registration is kept.
            if (!TestEnvironment.Windsor.Kernel.HasComponent(typeof(IPrintoutInfoProvider)))
            {
                TestEnvironment.Windsor.Register(Component.For<IPrintoutInfoProvider>().Instance(Fake.Of<IPrintoutInfoProvider>()));
            }
        }
    }
}
