/*
 * Holds a device's editable detail fields as a bindable object. Each setter stores its value and
 * raises PropertyChanged under that property's own name, returning early when the new value equals
 * the old one. Strings compare ordinally, dates through Nullable.Equals, the bool through
 * object.Equals and the factor list by reference. No property depends on another, so each
 * effective change raises exactly one event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELDAVIK.Devices.Dto
{
    public class DeviceDetails : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are read and written only through the properties below, so every change
        /// made here goes through a setter and its notification.
        /// </summary>
        private string alternateModelName;
        private string softwareVersion;
        private string configurationNotes;
        private string customerCostCenter;
        private string ipAddress;
        private bool legalForTrade;
        private DateTime? verifiedUntilDate;
        private string mTReferenceProduct;
        private string systemRegistrationNumber;
        private string salesOrganizationCommonName;
        /// <summary>
        /// Starts as an empty list, so EnvironmentalFactors is non-null until a caller assigns
        /// null.
        /// </summary>
        private List<EnvironmentalFactor> environmentalFactors = new List<EnvironmentalFactor>();
        private DateTime? purchaseDate;
        private DateTime? installDate;
        private DateTime? warrantyStartDate;
        private DateTime? warrantyEndDate;
        private DateTime? outOfServiceDate;
        private DateTime? lastMaintenanceDate;
        private string lastMaintenanceTechnician;
        private string serviceNote1;
        private string serviceNote2;
        private string serviceNote3;

        public string AlternateModelName
        {
            get
            {
                return alternateModelName;
            }
            set
            {
                // The comparison is ordinal and case-sensitive: changing "abc" to "ABC" raises the
                // event, and so does changing null to "", since the two are not equal.
                if (string.Equals(alternateModelName, value, StringComparison.Ordinal))
                    return;

                alternateModelName = value;
                OnPropertyChanged(nameof(AlternateModelName));
            }
        }

        public string SoftwareVersion
        {
            get
            {
                return softwareVersion;
            }
            set
            {
                if (string.Equals(softwareVersion, value, StringComparison.Ordinal))
                    return;

                // The value is stored as given, with no trimming or validation, and null is
                // allowed.
                softwareVersion = value;
                OnPropertyChanged(nameof(SoftwareVersion));
            }
        }

        public string ConfigurationNotes
        {
            get
            {
                return configurationNotes;
            }
            set
            {
                if (string.Equals(configurationNotes, value, StringComparison.Ordinal))
                    return;

                configurationNotes = value;
                OnPropertyChanged(nameof(ConfigurationNotes));
            }
        }

        public string CustomerCostCenter
        {
            get
            {
                return customerCostCenter;
            }
            set
            {
                if (string.Equals(customerCostCenter, value, StringComparison.Ordinal))
                    return;

                customerCostCenter = value;
                OnPropertyChanged(nameof(CustomerCostCenter));
            }
        }

        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                if (string.Equals(ipAddress, value, StringComparison.Ordinal))
                    return;

                // The address is kept as plain text and never parsed, so any string is accepted.
                ipAddress = value;
                OnPropertyChanged(nameof(IpAddress));
            }
        }

        public bool LegalForTrade
        {
            get
            {
                return legalForTrade;
            }
            set
            {
                // object.Equals boxes both bools. Setting false over false returns early, while
                // false to true raises the event.
                if (object.Equals(legalForTrade, value))
                    return;

                legalForTrade = value;
                OnPropertyChanged(nameof(LegalForTrade));
            }
        }

        public DateTime? VerifiedUntilDate
        {
            get
            {
                return verifiedUntilDate;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a date as
                // different. Two dates on the same day but with different times count as a change.
                if (Nullable.Equals(verifiedUntilDate, value))
                    return;

                verifiedUntilDate = value;
                OnPropertyChanged(nameof(VerifiedUntilDate));
            }
        }

        public string MTReferenceProduct
        {
            get
            {
                return mTReferenceProduct;
            }
            set
            {
                if (string.Equals(mTReferenceProduct, value, StringComparison.Ordinal))
                    return;

                mTReferenceProduct = value;
                OnPropertyChanged(nameof(MTReferenceProduct));
            }
        }

        public string SystemRegistrationNumber
        {
            get
            {
                return systemRegistrationNumber;
            }
            set
            {
                if (string.Equals(systemRegistrationNumber, value, StringComparison.Ordinal))
                    return;

                systemRegistrationNumber = value;
                OnPropertyChanged(nameof(SystemRegistrationNumber));
            }
        }

        public string SalesOrganizationCommonName
        {
            get
            {
                return salesOrganizationCommonName;
            }
            set
            {
                if (string.Equals(salesOrganizationCommonName, value, StringComparison.Ordinal))
                    return;

                salesOrganizationCommonName = value;
                OnPropertyChanged(nameof(SalesOrganizationCommonName));
            }
        }

        public List<EnvironmentalFactor> EnvironmentalFactors
        {
            get
            {
                return environmentalFactors;
            }
            set
            {
                // Reference comparison means Add or Remove on the returned list raise no event.
                // Only assigning another list instance does, even one with the same contents.
                if (ReferenceEquals(environmentalFactors, value))
                    return;

                environmentalFactors = value;
                OnPropertyChanged(nameof(EnvironmentalFactors));
            }
        }

        public DateTime? PurchaseDate
        {
            get
            {
                return purchaseDate;
            }
            set
            {
                // No ordering between the dates is enforced: a purchase after installation or a
                // warranty end before its start is stored without complaint.
                if (Nullable.Equals(purchaseDate, value))
                    return;

                purchaseDate = value;
                OnPropertyChanged(nameof(PurchaseDate));
            }
        }

        public DateTime? InstallDate
        {
            get
            {
                return installDate;
            }
            set
            {
                if (Nullable.Equals(installDate, value))
                    return;

                installDate = value;
                OnPropertyChanged(nameof(InstallDate));
            }
        }

        public DateTime? WarrantyStartDate
        {
            get
            {
                return warrantyStartDate;
            }
            set
            {
                if (Nullable.Equals(warrantyStartDate, value))
                    return;

                warrantyStartDate = value;
                OnPropertyChanged(nameof(WarrantyStartDate));
            }
        }

        public DateTime? WarrantyEndDate
        {
            get
            {
                return warrantyEndDate;
            }
            set
            {
                if (Nullable.Equals(warrantyEndDate, value))
                    return;

                warrantyEndDate = value;
                OnPropertyChanged(nameof(WarrantyEndDate));
            }
        }

        public DateTime? OutOfServiceDate
        {
            get
            {
                return outOfServiceDate;
            }
            set
            {
                if (Nullable.Equals(outOfServiceDate, value))
                    return;

                outOfServiceDate = value;
                OnPropertyChanged(nameof(OutOfServiceDate));
            }
        }

        public DateTime? LastMaintenanceDate
        {
            get
            {
                return lastMaintenanceDate;
            }
            set
            {
                if (Nullable.Equals(lastMaintenanceDate, value))
                    return;

                lastMaintenanceDate = value;
                OnPropertyChanged(nameof(LastMaintenanceDate));
            }
        }

        public string LastMaintenanceTechnician
        {
            get
            {
                return lastMaintenanceTechnician;
            }
            set
            {
                // Free text, compared ordinally like the other string properties.
                if (string.Equals(lastMaintenanceTechnician, value, StringComparison.Ordinal))
                    return;

                lastMaintenanceTechnician = value;
                OnPropertyChanged(nameof(LastMaintenanceTechnician));
            }
        }

        public string ServiceNote1
        {
            get
            {
                return serviceNote1;
            }
            set
            {
                // The three note slots are independent, and each setter notifies only under its
                // own name.
                if (string.Equals(serviceNote1, value, StringComparison.Ordinal))
                    return;

                serviceNote1 = value;
                OnPropertyChanged(nameof(ServiceNote1));
            }
        }

        public string ServiceNote2
        {
            get
            {
                return serviceNote2;
            }
            set
            {
                if (string.Equals(serviceNote2, value, StringComparison.Ordinal))
                    return;

                serviceNote2 = value;
                OnPropertyChanged(nameof(ServiceNote2));
            }
        }

        public string ServiceNote3
        {
            get
            {
                return serviceNote3;
            }
            set
            {
                if (string.Equals(serviceNote3, value, StringComparison.Ordinal))
                    return;

                serviceNote3 = value;
                OnPropertyChanged(nameof(ServiceNote3));
            }
        }

        /// <summary>
        /// The event is null while nothing is subscribed, so OnPropertyChanged's null-conditional
        /// call does nothing in that case.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter passes nameof explicitly, so CallerMemberName's default is not relied on by
        /// this class. Being virtual, a subclass can hook every notification here.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
