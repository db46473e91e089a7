/*
 * Lets the user pick a certificate document type to follow the current document, then launches the
 * external DocGenerator tool to create it. RetrieveCerts fills ChildCerts from a comma-separated
 * list of codes, using the ARM service. The view sets SelectedServiceDocument. LaunchDocGen
 * combines that selection with DeviceId and the parent view model's DocumentId into a command
 * line, and runs the tool at the path the utilities service reports.
 */
using System.Linq;
using System.Collections.Generic;
using VALTEMEX.Core;
using DocGenerator.Core.Service.ArmService;
using VALTEMEX.WPF.Core.DataModels;
using VALTEMEX.WPF.Core;
using System.Windows.Input;
using DocGenerator.Core.ViewModels.Templates;
using FluentValidation.Results;
using DocGenerator.Core.Service.Clients;
using System.Diagnostics;
using System.Windows;
using DocGenerator.Core.Service.UtilitiesService;
using System.IO;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;

namespace DocGenerator.Core.ViewModels
{
    public class ChildCertSelectionViewModel : ValidatedBaseViewModel
    {

        public List<ServiceDocumentType> ChildCerts { get; set; }

        public ChildCertSelectionViewModel()
        {
            ChildCerts = new List<ServiceDocumentType>();
        }
        private readonly char CertsSeparator = ',';

        /// <summary>
        /// Adds one entry for each new code, comparing SystemName case-insensitively with what
        /// ChildCerts already holds, so repeated calls and repeated codes add nothing twice. For
        /// example, "A,b,a" fetches A and b and skips the second a. Each code is used exactly as
        /// split, without trimming.
        /// </summary>
        public void RetrieveCerts(string _followingCerts)
        {
            if (!string.IsNullOrWhiteSpace(_followingCerts))
            {
                foreach (var certCode in _followingCerts.Split(CertsSeparator))
                {
                    if (ChildCerts.FirstOrDefault(x => x.SystemName.ToLowerInvariant().Equals(certCode.ToLowerInvariant())) == null)
                    {
                        ChildCerts.Add(ServiceClient.GetArmServiceClient().Service.GetServiceDocumentType(certCode));
                    }
                }
            }
        }


        public long DeviceId { get; set; }
        


        ServiceDocumentType _selectedServiceDocument;
        public ServiceDocumentType SelectedServiceDocument
        {
            get { return _selectedServiceDocument; }
            set
            {
                _selectedServiceDocument = value;
                RaisePropertyChanged(() => SelectedServiceDocument);
                RaisePropertyChanged(() => IsServiceDocumentSelected);
            }
        }

        public bool IsServiceDocumentSelected
        {
            get
            {
                return SelectedServiceDocument != null;
            }
        }

        public ICommand LaunchDocGenCommand
        {
            get
            {
                // A new command is built on every read of this property.
                return new DelegateCommand(x => LaunchDocGen());
            }
        }

        public DocGeneratorDocumentViewModel DocumentVM { get { return ParentVM as DocGeneratorDocumentViewModel; } }

        /// <summary>
        /// Expects a selected document and a DocGeneratorDocumentViewModel parent. Without either
        /// one, the method throws before any process starts.
        /// </summary>
        public void LaunchDocGen()
        {
            var token = ServiceClient.GetUtilitiesServiceClient().Service.GenerateToken();
            var currentServiceDocument = ServiceClient.GetArmServiceClient().Service.GetServiceDocumentQueueByDocumentNumber(DocumentVM.DocumentId);

            // The last argument is null and formats as an empty string, so the sixth slot on the
            // command line is blank.
            var args = string.Format("\"{0}\" {1} \"{2}\" {3} {4} {5}", token, "NEWFROM", DeviceId, SelectedServiceDocument.SystemName, currentServiceDocument.Id, null);
            var file = ServiceClient.GetUtilitiesServiceClient().Service.GetServiceToolLaunchPath(ServiceTools1.ServiceDoc);
            var p = new ProcessStartInfo();
            if (string.IsNullOrEmpty(file))
            {
                var translation = DocumentVM.Translations;
                Proxy.Current.Factory.CreateProxy<ILogger>().Call(t => t.LogError("Unable to find launch path for DocGenerator "));
                MessageBox.Show(translation["UnableToStartDocGen"], translation["UnableToStartDocGenCaption"], MessageBoxButton.OK);
                return;
            }

            p.FileName = file;
            // The tool runs with its own folder as the working directory.
            p.WorkingDirectory = Directory.GetParent(file).FullName;
            p.WindowStyle = ProcessWindowStyle.Normal;
            p.Arguments = args;
            var process = new Process {StartInfo = p, EnableRaisingEvents = true};

            try
            {
                process.Start();
            }
            catch (System.Exception exc)
            {
                // A failure to start is only logged, with single quotes replaced by backticks;
                // this path shows the user no message.
                Proxy.Current.Factory.CreateProxy<ILogger>()
                    .Call(
                        x =>
                            x.LogError("Unable to launch " + file + ": " + exc.Message.Replace('\'', '`')));
            }

        }
    }
}
