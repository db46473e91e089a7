/*
 * Plain data holder with customer, device serial, service order and assignment fields, plus a flag
 * for using proposed values.
 */
namespace DSMServiceDocuments.ViewModel
{
	public class DeviceInputModeData
	{
		public string CustomerID { get; set; }
		public string DeviceSerialNumber { get; set; }
		public string ServiceOrderNumber { get; set; }
		public bool UseProposedValues { get; set; }
		public string AssignmentContactData { get; set; }
		public string AssignmentId { get; set; }
	}
}
