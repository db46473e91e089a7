using System;
using System.Linq;
using BELDAVIK.EVNOVIK.Core.MVVM;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Wraps an IAssignment. Most properties read through to it, and only Status and Confirmation
    /// report changes.
    /// </summary>
    public class WorkAssignment : ChangingObject
    {
        private WorkConfirmation workConfirmation;

        public WorkAssignment(IAssignment assignment)
        {
            Assignment = assignment;
            // Blank is decided once, at construction, from missing AssignmentXml. It does not
            // follow later changes to the XML.
            IsBlank = Assignment.AssignmentXml == null;
        }

        public IAssignment Assignment { get; }

        public WorkConfirmation Confirmation
        {
            get
            {
                return workConfirmation;
            }
            set
            {
                if (ReferenceEquals(workConfirmation, value))
                {
                    return;
                }

                workConfirmation = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Confirmation));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the assignment is blank. If true then assignment is a blank placeholder.
        /// </summary>
        public bool IsBlank { get; }

        public string AssignmentId => Assignment.CSAAssignmentIdentifier;

        public string ServiceOrderId => Assignment.CSAServiceOrderIdentifier;

        public IAssignmentStatus Status
        {
            get
            {
                return Assignment.AssignmentStatus;
            }
            // Writes straight into the wrapped assignment, so the new status is visible to
            // everyone else who holds that IAssignment.
            set
            {
                // Compares by reference, so an equal status held in another instance is still
                // written and announced.
                if (ReferenceEquals(Status, value))
                {
                    return;
                }

                Assignment.AssignmentStatus = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Status));
            }
        }

        public IAssignmentType Type => Assignment.AssignmentType;

        public DateTime ETA => Assignment.ETA;

        /// <summary>
        /// Gets time in the format HH:mm
        /// </summary>
        public string EstimatedDuration
        {
            get
            {
                // Duration is taken as whole seconds, and the cast drops any fraction. Days are
                // dropped from the output, so 90000 s (25 h) shows as "01:00".
                TimeSpan estimatedDuration = new TimeSpan(0, 0, (int)Assignment.Duration);

                return $"{estimatedDuration.Hours:00}:{estimatedDuration.Minutes:00}";
            }
        }

        public string Customer => Assignment.CustomerName;

        public string City => Assignment.CustomerCity;

        public string State
        {
            get
            {
                // Matches code and country without regard to case, because the same code can exist
                // in several countries.
                var state = ReferenceData.Instance.StateProvinces.FirstOrDefault(x =>
                    x.Code.Equals(Assignment.CustomerStateProvince, StringComparison.OrdinalIgnoreCase) &&
                    x.Country.Code.Equals(Assignment.CustomerCountry, StringComparison.OrdinalIgnoreCase));

                // With no matching reference entry, the raw code from the assignment is shown
                // instead.
                return state == null ? Assignment.CustomerStateProvince : state.LocalizedDescription;
            }
        }

        public DateTime? LastUpdateDate => Assignment.LastUpdateDate;

        public DateTime? CsaDate => Assignment.CsaDate;

        public string PostalCode => Assignment.CustomerPostalCode;

        public bool IsCreatedLocally => Assignment.CreatedLocally;

        public bool IsInFinalStatus => Assignment.IsInFinalStatus;

        public string CSAIObjects => Assignment.CSAIObjects;

        public string AssignmentIObjects => Assignment.AssignmentIObjects;
    }
}
