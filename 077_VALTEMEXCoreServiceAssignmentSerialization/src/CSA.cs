/*
 * Defines the XML shape of a service assignment for System.Xml.Serialization: CSA is the root, and
 * each public read/write property becomes a child element named after the property. CSA.Serialize
 * and CSA.Deserialize use one shared XmlSerializer built for the CSA type, which also covers every
 * class reachable from it. Most constructors create their nested objects and lists up front, so a
 * new CSA writes empty elements for them rather than leaving them out. Element names come straight
 * from property names, so renaming a property changes the XML that is written and accepted.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VALTEMEX.Core.ServiceAssignmentSerialization
{
    /// <summary>
    /// A customer service assignment (CSA) as XML: the assignment header, the CSA header of the visit,
    /// the service item with its service sub types (sst) and their devices (iObjects), and the legal
    /// verifications. Flags are strings holding Y or N, as the parsers read and write them. Every nested
    /// object and list exists from construction, so a new CSA can be filled in place.
    /// </summary>
    [XmlRoot("CSA")]
    public class CSA
    {
        /// <summary>
        /// Built once for the CSA type and reused by every call, because building an XmlSerializer
        /// inspects the whole graph of classes reachable from that type.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CSA));

        /// <summary>
        /// XmlSerializer also runs this constructor when reading, before it fills the object from
        /// the XML.
        /// </summary>
        public CSA()
        {
            assignment_header = new CSAAssignment_header();
            csa_header = new CSACsa_header();
            serviceItem = new CSAServiceItem();
            verification_details = new List<CSADevice_verification>();
        }

        public string assignmentId { get; set; }
        public string orderId { get; set; }
        /// <summary>
        /// Dates and times such as created are plain strings, written and read verbatim with no
        /// date parsing or checking.
        /// </summary>
        public string created { get; set; }
        public CSAAssignment_header assignment_header { get; set; }
        public CSACsa_header csa_header { get; set; }
        public CSAServiceItem serviceItem { get; set; }
        /// <summary>
        /// Each verification is written inside verification_details as a CSADevice_verification
        /// element, named after the class because no item name is given.
        /// </summary>
        public List<CSADevice_verification> verification_details { get; set; }

        /// <summary>
        /// The text starts with an XML declaration naming utf-16, because StringWriter reports
        /// UTF-16 as its encoding, even when the text is later stored in another encoding.
        /// </summary>
        public virtual string Serialize()
        {
            using (var writer = new StringWriter())
            {
                // Serializer is built for typeof(CSA), so it throws InvalidOperationException for
                // an instance of a derived class that is not declared known to it; this method is
                // virtual, so such a class can replace it.
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// xml must hold a CSA root element. A null string makes StringReader throw
        /// ArgumentNullException, while malformed XML or a value that cannot be read into these
        /// types makes Deserialize throw InvalidOperationException. Elements with no matching
        /// property are skipped.
        /// </summary>
        public static CSA Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (CSA)Serializer.Deserialize(reader);
            }
        }
    }

    public class CSAAssignment_header
    {
        public CSAAssignment_header()
        {
            technician = new CSAAssignment_headerTechnician();
            contact = new CSAAssignment_headerContact();
            customers = new List<CSAAssignment_headerCustomer>();
        }

        public string type { get; set; }
        public string status { get; set; }
        public string deleted { get; set; }
        public string complete { get; set; }
        public string estArrival { get; set; }
        /// <summary>
        /// int fields are value types, so they are always written, as 0 when never set. An empty or
        /// non-numeric element makes Deserialize fail.
        /// </summary>
        public int estDuration { get; set; }
        public string priority { get; set; }
        public string internalNotes { get; set; }
        public string externalNotes { get; set; }
        public string externalReference { get; set; }
        public string contractReference { get; set; }
        public string problemDescription { get; set; }
        public string salesOrg { get; set; }
        public string distributionChannel { get; set; }
        public string division { get; set; }
        public CSAAssignment_headerTechnician technician { get; set; }
        public CSAAssignment_headerContact contact { get; set; }
        /// <summary>
        /// An empty list is written as an empty customers element. Each customer goes inside it as
        /// a CSAAssignment_headerCustomer element.
        /// </summary>
        public List<CSAAssignment_headerCustomer> customers { get; set; }
    }

    public class CSAAssignment_headerTechnician
    {
        public string id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
    }

    public class CSAAssignment_headerContact
    {
        public CSAAssignment_headerContact()
        {
            functions = new List<CSAAssignment_headerContactFunction>();
        }

        public string contactId { get; set; }
        public string contactTitle { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string title { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Nullable, so an unset gender is written as a gender element marked xsi:nil rather than
        /// being left out; a set value is written as its member name.
        /// </summary>
        public CSAAssignment_headerContactGender? gender { get; set; }
        public string language { get; set; }
        public string contactLanguage { get; set; }
        public string workAddressId { get; set; }
        public string updated { get; set; }
        public List<CSAAssignment_headerContactFunction> functions { get; set; }
    }

    /// <summary>
    /// The contact's gender; its name is the gender code the reference data holds.
    /// </summary>
    public enum CSAAssignment_headerContactGender
    {
        /// <summary>
        /// The member names are the XML text, so renaming M or F changes what is written and what
        /// Deserialize accepts.
        /// </summary>
        M,
        F
    }

    /// <summary>
    /// One contact function and whether the contact holds it; the function code is the member name
    /// without its Item prefix.
    /// </summary>
    public class CSAAssignment_headerContactFunction
    {
        /// <summary>
        /// Both properties become child elements of each function entry: assigned is written as
        /// true or false, and Value as the XmlEnum text of its member, so Item2 is written as 2.
        /// </summary>
        public bool assigned { get; set; }
        public contactFunctionType Value { get; set; }
    }

    /// <summary>
    /// Text that matches none of the XmlEnum names makes Deserialize throw
    /// InvalidOperationException; this includes any code above 4.
    /// </summary>
    public enum contactFunctionType
    {
        /// <summary>
        /// Stands for an empty code: Item writes an empty Value element, and an empty Value element
        /// reads back as Item.
        /// </summary>
        [XmlEnum("")]
        Item,
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4
    }

    /// <summary>
    /// A customer of the assignment: type is ship (ship-to) or sold (sold-to).
    /// </summary>
    public class CSAAssignment_headerCustomer
    {
        public string type { get; set; }
        public string customerId { get; set; }
        public string name { get; set; }
        public string name2 { get; set; }
        public string name3 { get; set; }
        public string name4 { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string updated { get; set; }
    }

    public class CSACsa_header
    {
        public CSACsa_header()
        {
            // Both signatures use one class but are separate instances, so filling one leaves the
            // other empty.
            techsignature = new CSACsa_headerSignature();
            signature = new CSACsa_headerSignature();
        }

        public string travelStart { get; set; }
        public string travelEnd { get; set; }
        public string workStart { get; set; }
        public string workEnd { get; set; }
        public int duration { get; set; }
        public int waitTime { get; set; }
        public int estimatedReturnTravel { get; set; }
        public string hdtt { get; set; }
        public string hdttId { get; set; }
        public string hazardousDevices { get; set; }
        /// <summary>
        /// The double is written in invariant round-trip form, so 12.5 is written as 12.5 whatever
        /// the thread culture is.
        /// </summary>
        public double travel_expense { get; set; }
        public string requestedNewAssignment { get; set; }
        public string hourlySSTServiced { get; set; }
        public string signature_reason { get; set; }
        public CSACsa_headerSignature techsignature { get; set; }
        public CSACsa_headerSignature signature { get; set; }
    }

    public class CSACsa_headerSignature
    {
        public string required { get; set; }
        public string fullname { get; set; }
        public string timestamp { get; set; }
    }

    public class CSAServiceItem
    {
        public CSAServiceItem()
        {
            sst = new List<CSAServiceItemSst>();
        }

        public string itemId { get; set; }
        public string bundleCode { get; set; }
        /// <summary>
        /// Unlike netValue on CSAServiceItemSst, this decimal has no Specified partner, so it is
        /// always written, as 0 when unset.
        /// </summary>
        public decimal netValue { get; set; }
        public List<CSAServiceItemSst> sst { get; set; }
    }

    /// <summary>
    /// A service sub type ordered on the assignment, with the devices (iObjects) it covers.
    /// </summary>
    public class CSAServiceItemSst
    {
        public CSAServiceItemSst()
        {
            csa_detail = new CSAServiceItemSstCsa_detail();
            iObjects = new List<CSAServiceItemSstIObject>();
        }

        public string code { get; set; }
        public string lineItemId { get; set; }
        public string category { get; set; }
        /// <summary>
        /// Held as text, unlike the integer quantity of a spare part, so any value passes through
        /// unchanged.
        /// </summary>
        public string quantity { get; set; }
        public decimal netValue { get; set; }
        /// <summary>
        /// XmlSerializer pairs this with netValue by name: while it is false, netValue is left out,
        /// and Deserialize sets it to true when a netValue element is present. XmlIgnore keeps it
        /// from becoming an element of its own. So netValue 40 with this false writes no netValue.
        /// </summary>
        [XmlIgnore]
        public bool netValueSpecified { get; set; }
        /// <summary>
        /// Real bools are written as true or false, unlike the Y/N string flags. Reading accepts
        /// true, false, 1 or 0, and a Y in these elements makes Deserialize fail.
        /// </summary>
        public bool addedAsPostPaid { get; set; }
        public bool noDevicesServiced { get; set; }
        public CSAServiceItemSstCsa_detail csa_detail { get; set; }
        public List<CSAServiceItemSstIObject> iObjects { get; set; }
    }

    public class CSAServiceItemSstCsa_detail
    {
        public CSAServiceItemSstCsa_detail()
        {
            spareParts = new List<CSAServiceItemSstCsa_detailPart>();
            break_fix_details = new List<CSAServiceItemSstCsa_detailBreak_fix>();
            servicedObjects = new CSAServiceItemSstCsa_detailServicedObjects();
        }

        public string accounting { get; set; }
        public string requested_accounting_change { get; set; }
        public List<CSAServiceItemSstCsa_detailPart> spareParts { get; set; }
        public List<CSAServiceItemSstCsa_detailBreak_fix> break_fix_details { get; set; }
        public CSAServiceItemSstCsa_detailServicedObjects servicedObjects { get; set; }
    }

    public class CSAServiceItemSstCsa_detailPart
    {
        public CSAServiceItemSstCsa_detailPart()
        {
            serialNumbers = new List<string>();
        }

        public string id { get; set; }
        public int quantity { get; set; }
        public string description { get; set; }
        public string descriptionUpdated { get; set; }
        public string location { get; set; }
        public string reference { get; set; }
        public string replenish { get; set; }
        public bool customerOwned { get; set; }
        public bool isNLag { get; set; }
        /// <summary>
        /// Each serial number is written as a string element inside serialNumbers.
        /// </summary>
        public List<string> serialNumbers { get; set; }
    }

    public class CSAServiceItemSstCsa_detailBreak_fix
    {
        /// <summary>
        /// The @ lets the C# keyword be used as a name, so the element is named ref.
        /// </summary>
        public string @ref { get; set; }
        public string cause { get; set; }
        public string component { get; set; }
        public string repair { get; set; }
        public string labor_time { get; set; }
        public string notes { get; set; }
    }

    public class CSAServiceItemSstCsa_detailServicedObjects
    {
        public CSAServiceItemSstCsa_detailServicedObjects()
        {
            iObjectReference = new List<CSAServiceItemSstCsa_detailServicedObjectsIObjectReference>();
        }

        public string numCompleted { get; set; }
        public List<CSAServiceItemSstCsa_detailServicedObjectsIObjectReference> iObjectReference { get; set; }
    }

    public class CSAServiceItemSstCsa_detailServicedObjectsIObjectReference
    {
        public string @ref { get; set; }
        public string serviced { get; set; }
        public string serviceStatus { get; set; }
    }

    /// <summary>
    /// A device of the service sub type: its identity, place, dates (as text), notes and state.
    /// </summary>
    public class CSAServiceItemSstIObject
    {
        public CSAServiceItemSstIObject()
        {
            // department and system are created up front, so they are written as elements even
            // when all their fields are null.
            department = new CSAServiceItemSstIObjectUnit();
            system = new CSAServiceItemSstIObjectUnit();
        }

        /// <summary>
        /// Apart from the units and contractUpdate, every field here is a string, except
        /// addedNewlyToContract and hazardFound. Unset strings are left out of the XML, while those
        /// two bools are always written.
        /// </summary>
        public string id { get; set; }
        public string serialNumber { get; set; }
        public string modelName { get; set; }
        public string manufacturer { get; set; }
        public CSAServiceItemSstIObjectUnit department { get; set; }
        public CSAServiceItemSstIObjectUnit system { get; set; }
        public string applySystemChanges { get; set; }
        public string building { get; set; }
        public string floor { get; set; }
        public string room { get; set; }
        public string locationNotes { get; set; }
        public string costCenter { get; set; }
        public string ipAddress { get; set; }
        public string stickerId { get; set; }
        public bool addedNewlyToContract { get; set; }
        public string verifiedUntilDate { get; set; }
        public string assetNumber { get; set; }
        public string altAssetNumber { get; set; }
        public string lastMaintenance { get; set; }
        public string lastMaintenanceTech { get; set; }
        public string purchaseDate { get; set; }
        public string installDate { get; set; }
        public string warrantyStart { get; set; }
        public string warrantyEnd { get; set; }
        public string outOfService { get; set; }
        public string legalForTrade { get; set; }
        public string legalForTradeCodes { get; set; }
        public string softwareVersion { get; set; }
        public string isSealBroken { get; set; }
        public string refProductId { get; set; }
        public string refProductDescription { get; set; }
        public string environmentalFactors { get; set; }
        public string environmentalFactorCodes { get; set; }
        public string serviceNote1 { get; set; }
        public string serviceNote2 { get; set; }
        public string serviceNote3 { get; set; }
        public string baseNote1 { get; set; }
        public string baseNote2 { get; set; }
        public string baseNote3 { get; set; }
        public string contractCoverage { get; set; }
        public string configurationNotes { get; set; }
        public string serviceHierarchyId { get; set; }
        public string serviceHistory { get; set; }
        public string deviceRepairNote { get; set; }
        public string serviceStatus { get; set; }
        public string serviced { get; set; }
        public string updated { get; set; }
        public string addedNewlyToCSA { get; set; }
        public bool hazardFound { get; set; }
        /// <summary>
        /// The @ lets the C# keyword be used as a name, so the element is named class.
        /// </summary>
        public string @class { get; set; }
        public string unitofMeasurement { get; set; }
        public string readability { get; set; }
        public string resolution { get; set; }
        public string capacity { get; set; }
        /// <summary>
        /// No constructor creates this, so it stays null and no contractUpdate element is written
        /// until one is assigned. A deserialized CSA has it only when the XML contains it.
        /// </summary>
        public CSAServiceItemSstIObjectContractUpdate contractUpdate { get; set; }
    }

    /// <summary>
    /// The department or system a device belongs to.
    /// </summary>
    public class CSAServiceItemSstIObjectUnit
    {
        public string id { get; set; }
        public string description { get; set; }
        public string note1 { get; set; }
        public string note2 { get; set; }
        public string note3 { get; set; }
    }

    public class CSAServiceItemSstIObjectContractUpdate
    {
        public string id { get; set; }
        public string contractChangeType { get; set; }
        public string frequency { get; set; }
        public string nextServiceMonth { get; set; }
        public string priorityOfChange { get; set; }
        public string notes { get; set; }
    }

    /// <summary>
    /// The legal verification done on a device: the action and its options.
    /// </summary>
    public class CSADevice_verification
    {
        public CSADevice_verification()
        {
            actionOptions = new List<CSADevice_verificationActionOption>();
        }

        public string serialNumber { get; set; }
        public string actionName { get; set; }
        /// <summary>
        /// Each option is written inside actionOptions as a CSADevice_verificationActionOption
        /// element.
        /// </summary>
        public List<CSADevice_verificationActionOption> actionOptions { get; set; }
    }

    public class CSADevice_verificationActionOption
    {
        public string name { get; set; }
        public string type { get; set; }
        /// <summary>
        /// name, type and value are all text, and nothing in this class converts value according to
        /// type.
        /// </summary>
        public string value { get; set; }
    }
}
