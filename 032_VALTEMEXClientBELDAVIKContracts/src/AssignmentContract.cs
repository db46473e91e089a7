/*
 * Holds one assignment as plain data. The constructor copies each of its sixteen arguments into
 * the matching property with no validation, trimming or parsing, so empty strings, nulls and
 * default dates are kept exactly as given.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class AssignmentContract
    {
        /// <summary>
        /// Argument order differs from property order: customerLocationNumber comes before
        /// customerCity here but after CustomerCity in the properties. Swapping two string
        /// arguments compiles silently and stores the city in the wrong slot.
        /// </summary>
        public AssignmentContract(string csaAssignmentIdentifier, string csaServiceOrderIdentifier,
            string assignmentXml, string assignmentType, DateTime eta, long duration,
            string customerName, string customerAddress, string customerLocationNumber,
            string customerCity, string workDescription, string country, string postalCode,
            string stateProvince, DateTime lastUpdateDate, string assignmentIObjects)
        {
            CSAAssignmentIdentifier = csaAssignmentIdentifier;
            CSAServiceOrderIdentifier = csaServiceOrderIdentifier;
            AssignmentXml = assignmentXml;
            AssignmentType = assignmentType;
            // ETA and LastUpdateDate are non-nullable, so this type cannot hold an unknown date;
            // whatever DateTime is passed, including default(DateTime), is what reads back.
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
