/*
 * Groups fixed string codes as public constants under three classes, so callers compare against
 * named values for assignment types, service substatuses and a customer-signature reason code.
 */
namespace BELDAVIK.EVNOVIK
{
	public class ASSIGNMENT_TYPE
	{
		public const string NOT_PLANNED = "Z520";
		public const string PLANNED = "Z530";
		public const string PREPAID_PLANNED = "Z540";
	}

	public class SERVICE_SUBSTATUS
	{
		public const string SERVICE_COMPLETED = "DS0001";
		public const string DEVICE_NOLONGER_WITH_CUSTOMER = "DS0003";
		public const string CONTRACT_CANCELLED_BY_CUSTOMER = "DS0004";
		public const string SERVICE_CANCELLED_BY_CUSTOMER = "DS0005";
		public const string WORK_NOT_STARTED = "DS0012";
	}

	public class CUSTOMER_SIGNATURE_REASON_CODE
	{
		public const string CONSOLIDATED_SIGNATURE_EXPECTED = "99";
	}
}
