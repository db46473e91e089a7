/*
 * Converts a specification into the server contract. It serializes the XML Data to a string, sets
 * Deleted to false, and takes the server id from the linked device.
 */
using System.IO;
using System.Xml;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations {
	static class SpecificationTranslations {
		public static Specification ToServiceEntity(this ISpecification entity) {
			if(entity == null) {
				return null;
			}

			string data = null;
			// A null Data leaves the contract's Data null and skips serialization.
			if(entity.Data != null) {
				using(var sw = new StringWriter()) {
					using(var xmlTextWriter = new XmlTextWriter(sw)) {
						entity.Data.WriteTo(xmlTextWriter);
						data = sw.ToString();
					}
				}
			}

			// The linked Device must be set and have a server id, because both are read without a
			// null check.
			return new Specification {
				Deleted = false,
				Certificate = entity.Certificate,
				Source = entity.Source,
				Data = data,
				ServerID = entity.ServerId,
				DeviceServerID = entity.Device.ServerId.Value
			};
		}
	}
}
