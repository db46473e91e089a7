/*
 * Holds the technician name, technician number and version string shown in the footer, and each
 * setter raises a change notice on every assignment, even when the value is unchanged.
 * InitializeViewModel takes the version from its argument and reads the technician fields from the
 * static DocGeneratorTechnician members at call time. Later changes there therefore appear only
 * when it is called again.
 */
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels
{
    /// <summary>
    /// ViewModel for Footer module
    /// </summary>
    public class FooterViewModel : DocGeneratorBaseViewModel
    {
        private string _technicianName;
        public string TechnicianName
        {
            get
            {
                return _technicianName;
            }
            set
            {
                _technicianName = value;
                RaisePropertyChanged(() => TechnicianName);
            }
        }

        private string _technicianNumber;
        public string TechnicianNumber
        {
            get
            {
                return _technicianNumber;
            }
            set
            {
                _technicianNumber = value;
                RaisePropertyChanged(() => TechnicianNumber);
            }
        }

        private string _version;
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                RaisePropertyChanged(() => this.Version);
            }
        }

        /// <summary>
        /// Initialize the view model
        /// </summary>
        public void InitializeViewModel(string version)
        {
            Version = version;
            TechnicianNumber = DocGeneratorTechnician.TechnicianNumber;
            TechnicianName = DocGeneratorTechnician.TechnicianName;
        }

        /// <summary>
        /// The parameterless constructor leaves all three values null until InitializeViewModel
        /// runs.
        /// </summary>
        public FooterViewModel()
        { }
    }
}
