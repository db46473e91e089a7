using System;
using BELDAVIK.EVNOVIK.Core.MVVM;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// One serial number of a consumed spare part: read-only when it comes from the server,
    /// AddToAssignment when the technician ticks it. Checked by SparePartSerialNumberValidator.
    /// </summary>
    public class SparePartSerialNumber : ValidatedViewModel
    {
        private string serialNumber;
        private bool addToAssignment;

        public SparePartSerialNumber()
        {
            InitValidation();
        }

        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (string.Equals(serialNumber, value, StringComparison.Ordinal)) return;
                serialNumber = value;
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        public bool AddToAssignment
        {
            get { return addToAssignment; }
            set
            {
                if (addToAssignment == value) return;
                addToAssignment = value;
                RaisePropertyChanged(() => AddToAssignment);
            }
        }

        public SparePart SparePart { get; set; }
    }
}
