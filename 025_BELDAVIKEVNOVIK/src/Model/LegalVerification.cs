using System.Collections.Generic;
using BELDAVIK.EVNOVIK.Features.LegalVerification;

namespace BELDAVIK.EVNOVIK.Model
{
    public class LegalVerification
    {
        /// <summary>
        /// Starts with an empty name and an empty option list, so callers can read both without a
        /// null check.
        /// </summary>
        public LegalVerification()
        {
            LegalVerificationActionName = string.Empty;
            LegalVerificationActionOptions = new List<LegalVerificationActionOptionBaseType>();
        }

        /// <summary>
        /// The list passed in is stored as given, not copied, and null is not replaced.
        /// </summary>
        public LegalVerification(
            string actionCode,
            List<LegalVerificationActionOptionBaseType> actionOptions)
        {
            LegalVerificationActionName = actionCode;
            LegalVerificationActionOptions = actionOptions;
        }

        public string LegalVerificationActionName { get; set; }

        public List<LegalVerificationActionOptionBaseType> LegalVerificationActionOptions { get; set; }
    }
}
