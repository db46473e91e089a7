/*
 * Carries one service assignment as plain data: identifiers, the assignment payload as XML text,
 * timing, customer location and a work description. A single constructor sets every property, and
 * every property stays publicly settable, so the object does no checking or parsing of its own.
 * The System import is needed only for DateTime.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class AssignmentContract
    {
        /// <summary>
        /// Arguments are positional and mostly strings, so the compiler cannot catch a swap. Note
        /// that customerLocationNumber comes before customerCity here, while the assignments and
        /// property declarations list the city first.
        /// </summary>
        public AssignmentContract(
            string csaAssignmentIdentifier,
            string csaServiceOrderIdentifier,
            string assignmentXml,
            string assignmentType,
            DateTime eta,
            long duration,
            string customerName,
            string customerAddress,
            string customerLocationNumber,
            string customerCity,
            string workDescription,
            string country,
            string postalCode,
            string stateProvince,
            DateTime lastUpdateDate,
            string assignmentIObjects)
        {
            CSAAssignmentIdentifier = csaAssignmentIdentifier;
            CSAServiceOrderIdentifier = csaServiceOrderIdentifier;
            AssignmentXml = assignmentXml;
            AssignmentType = assignmentType;
            ETA = eta;
            Duration = duration;
            CustomerName = customerName;
            CustomerAddress = customerAddress;
            CustomerCity = customerCity;
            CustomerLocationNumber = customerLocationNumber;
            WorkDescription = workDescription;
            Country = country;
            PostalCode = postalCode;
            StateProvince = stateProvince;
            LastUpdateDate = lastUpdateDate;
            AssignmentIObjects = assignmentIObjects;
        }

        public string CSAAssignmentIdentifier { get; set; }

        public string CSAServiceOrderIdentifier { get; set; }

        public string AssignmentXml { get; set; }

        public string AssignmentType { get; set; }

        /// <summary>
        /// DateTime is a value type, so ETA and LastUpdateDate always hold a value,
        /// DateTime.MinValue when a caller passes default. The stored value keeps whatever Kind the
        /// caller's DateTime had.
        /// </summary>
        public DateTime ETA { get; set; }

        public long Duration { get; set; }

        public string CustomerName { get; set; }

        public string CustomerAddress { get; set; }

        public string CustomerCity { get; set; }
   
        public string CustomerLocationNumber { get; set; }

        public string WorkDescription { get; set; }

        public string Country { get; set; }

        public string PostalCode { get; set; }

        public string StateProvince { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public string AssignmentIObjects { get; set; }
    }
}
