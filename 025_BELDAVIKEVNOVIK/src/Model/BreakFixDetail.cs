/*
 * Holds the break-fix record for one device as editable text fields plus a nullable labor time.
 * Each setter ignores an unchanged value; otherwise it stores the value, sets IsChanged and calls
 * RaisePropertyChanged with the property name. Clear resets through those same setters, so resets
 * follow the same change-tracking path as ordinary edits.
 */
using BELDAVIK.EVNOVIK.Core.MVVM;
using System;

namespace BELDAVIK.EVNOVIK.Model
{
    public class BreakFixDetail : ChangingObject
    {
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            // The ordinal comparison is case-sensitive, so changing "ab12" to "AB12" counts as a
            // change. Assigning the current value returns before IsChanged is touched. Null and ""
            // are unequal here, so setting null over the initial "" marks the object changed.
            set
            {
                if (string.Equals(_deviceSerialNumber, value, StringComparison.Ordinal))
                    return;
                _deviceSerialNumber = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(DeviceSerialNumber));
            }
        }

        public string CauseCode
        {
            get { return _causeCode; }
            set
            {
                if(string.Equals(_causeCode, value, StringComparison.Ordinal))
                    return;
                _causeCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(CauseCode));
            }
        }

        public string RepairCode
        {
            get { return _repairCode; }
            set
            {
                if (string.Equals(_repairCode, value, StringComparison.Ordinal))
                    return;
                _repairCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(RepairCode));
            }
        }

        public string ComponentCode
        {
            get { return _componentCode; }
            set
            {
                if (string.Equals(_componentCode, value, StringComparison.Ordinal))
                    return;
                _componentCode = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(ComponentCode));
            }
        }

        public string Notes
        {
            get { return _notes; }
            set
            {
                if (string.Equals(_notes, value, StringComparison.Ordinal))
                    return;
                _notes = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(Notes));
            }
        }

        /// <summary>
        /// Starts as null, unlike the string fields. Nullable.Equals treats two nulls as equal and
        /// otherwise compares the DateTime values, so assigning the same time again does nothing.
        /// </summary>
        private DateTime? _laborTime;
        public DateTime? LaborTime
        {
            get { return _laborTime; }
            set
            {
                if (Nullable.Equals(_laborTime, value))
                    return;
                _laborTime = value;
                IsChanged = true;
                RaisePropertyChanged(nameof(LaborTime));
            }
        }

        public string SstNumber
       {
            get { return _sstNumber; }
            set
            {
                if (string.Equals(_sstNumber, value, StringComparison.Ordinal))
                    return;
                _sstNumber = value;
                IsChanged = true; 
                RaisePropertyChanged(nameof(SstNumber));
            }
        }

        /// <summary>
        /// Each assignment goes through its setter, so IsChanged is set only if at least one field
        /// held something other than "" or null. Clear never sets IsChanged back to false.
        /// </summary>
        public void Clear()
        {
            DeviceSerialNumber = "";
            CauseCode = "";
            RepairCode = "";
            ComponentCode = "";
            LaborTime = null;
            SstNumber = "";
            Notes = "";
        }

        /// <summary>
        /// String fields start as "" rather than null, so their getters return an empty string
        /// until assigned.
        /// </summary>
        private string _deviceSerialNumber = "";
        private string _causeCode = "";
        private string _repairCode = "";
        private string _componentCode = "";
        private string _notes = "";
        private string _sstNumber = "";
    }
}
