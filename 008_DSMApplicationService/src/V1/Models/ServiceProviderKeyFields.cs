/*
 * Carries a service provider's id, name and territory as public serializable fields, with no
 * logic.
 */
namespace DSMApplication.Service.V1.Models
{
	using System.Runtime.Serialization;

	[DataContract]
	public class ServiceProviderKeyFields
	{
		[DataMember]
		public string ServiceProviderId;
		
		[DataMember]
		public string ServiceProviderName;

		[DataMember]
		public string ServiceTerritory;

		public ServiceProviderKeyFields()
		{
		}
	}
}
