using System;
using BELDAVIK.EVNOVIK.Core.MVVM;

namespace BELDAVIK.EVNOVIK.Model
{
    /// <summary>
    /// Cover letter for an assignment. Every setter ignores a value equal to the current one, and
    /// otherwise marks the object changed before raising PropertyChanged, so listeners see
    /// IsChanged already set.
    /// </summary>
    public class CoverLetter : ChangingObject
    {
        /// <summary>
        /// Both signatures are required by default until a caller turns them off.
        /// </summary>
        private bool isTechnicianSignatureRequired = true;

        private bool isCustomerSignatureRequired = true;

        private DateTime? startDate;

        private DateTime? endDate;

        private string languageCode;

        private string notes;

        private string services;

        private string technicians;

        private string technicianSignatureImage;

        /// <summary>
        /// Public field, not a property: setting it neither marks the object changed nor raises
        /// PropertyChanged, and WPF bindings cannot target it.
        /// </summary>
        public DateTime? TechnicianSignatureTime;

        private string customerSignatureImage;

        private string customerSignatureName;

        private DateTime? customerSignatureTime;

        public DateTime? StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty date
                // raises nothing.
                if (Nullable.Equals(startDate, value))
                {
                    return;
                }

                startDate = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                if (Nullable.Equals(endDate, value))
                {
                    return;
                }

                endDate = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(EndDate));
            }
        }

        public string LanguageCode
        {
            get
            {
                return languageCode;
            }
            set
            {
                // Ordinal comparison: a change only in case, such as "en" to "EN", still counts as
                // a change.
                if (string.Equals(languageCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                languageCode = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(LanguageCode));
            }
        }

        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                if (string.Equals(notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                notes = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Notes));
            }
        }

        public string Services
        {
            get
            {
                return services;
            }
            set
            {
                if (string.Equals(services, value, StringComparison.Ordinal))
                {
                    return;
                }

                services = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Services));
            }
        }

        public string Technicians
        {
            get
            {
                return technicians;
            }
            set
            {
                if (string.Equals(technicians, value, StringComparison.Ordinal))
                {
                    return;
                }

                technicians = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(Technicians));
            }
        }

        public bool IsTechnicianSignatureRequired
        {
            get
            {
                return isTechnicianSignatureRequired;
            }
            set
            {
                // Equals on two bools boxes both values but compares them by value.
                if (Equals(isTechnicianSignatureRequired, value))
                {
                    return;
                }

                isTechnicianSignatureRequired = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(IsTechnicianSignatureRequired));
            }
        }

        public string TechnicianSignatureImage
        {
            get
            {
                return technicianSignatureImage;
            }
            set
            {
                if (string.Equals(technicianSignatureImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                technicianSignatureImage = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(TechnicianSignatureImage));
            }
        }

        public bool IsCustomerSignatureRequired
        {
            get
            {
                return isCustomerSignatureRequired;
            }
            set
            {
                if (Equals(isCustomerSignatureRequired, value))
                {
                    return;
                }

                isCustomerSignatureRequired = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(IsCustomerSignatureRequired));
            }
        }

        /// <summary>
        /// Stored as a string, so a new image counts as a change only when its text differs.
        /// </summary>
        public string CustomerSignatureImage
        {
            get
            {
                return customerSignatureImage;
            }
            set
            {
                if (string.Equals(customerSignatureImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                customerSignatureImage = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(CustomerSignatureImage));
            }
        }

        public string CustomerSignatureName
        {
            get
            {
                return customerSignatureName;
            }
            set
            {
                if (string.Equals(customerSignatureName, value, StringComparison.Ordinal))
                {
                    return;
                }

                customerSignatureName = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(CustomerSignatureName));
            }
        }

        public DateTime? CustomerSignatureTime
        {
            get
            {
                return customerSignatureTime;
            }
            set
            {
                if (Nullable.Equals(customerSignatureTime, value))
                {
                    return;
                }

                customerSignatureTime = value;
                IsChanged = true;
                this.RaisePropertyChanged(nameof(CustomerSignatureTime));
            }
        }
    }
}
