/*
 * Converts between email details and the XML form of a CSAeMailRequest. GetEmailString fills a
 * request from individual values and attachments through CreateEmail, then serializes it.
 * GetWorkConfirmationEmail goes the other way: it deserializes such XML and maps the result to a
 * WorkConfirmationEmail through an extension method. The class holds no state, so its methods can
 * be called in any order.
 */
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using VALTEMEX.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using System.Collections.Generic;
using System.Linq;

namespace BELDAVIK.EVNOVIK.Parsing
{
	public class EmailParser
	{
		private CSAeMailRequest CreateEmail (string emailId, string recipient, string strSubject, string strBody, string @from, string serviceAssignmentID, string serviceOrderID, string salesOrg, string distributionChannel, IList<Attachment> attachments)
		{
			CSAeMailRequest email = new CSAeMailRequest();

			email.Content = strBody;
			email.Subject = strSubject;
			email.EmailId = emailId;
			email.SenderSalesArea = new CSAeMailRequestSenderSalesArea()
			{
				salesOrg = salesOrg,
				distrChannel = distributionChannel
			};
			// Each Attachment becomes one CSAeMailRequestFile carrying its system name, name and
			// path; an empty list gives an empty FilesToAttach array.
			var files = new List<CSAeMailRequestFile>();
			foreach ( Attachment file in attachments )
			{
				var f = new CSAeMailRequestFile();
				f.SystemName = file.SystemName;
				f.name = file.Name;
				f.path = file.FilePath;

				files.Add(f);
			}
			email.FilesToAttach = files.ToArray();
			
			email.SendTo = recipient;
			email.From = from;

			email.ServiceAssignmentID = serviceAssignmentID;
			email.ServiceOrderID = serviceOrderID;

			return email;
		}

		public string GetEmailString (string emailId, string recipient, string strSubject, string strBody, string @from, string serviceAssignmentID, string serviceOrderID, string salesOrg, string distributionChannel, IList<Attachment> attachments)
		{

			CSAeMailRequest email = CreateEmail(emailId, recipient, strSubject, strBody, from, serviceAssignmentID, serviceOrderID, salesOrg, distributionChannel, attachments);
			return  email.Serialize();
		}

		public WorkConfirmationEmail GetWorkConfirmationEmail (string emailXml, IEnumerable<Attachment> attachments)
		{
			// The attachments argument is passed straight to the mapping step here, not taken from
			// the XML.
			var e = emailXml.DeserializeFromXmlTo<CSAeMailRequest>();
			return e.ToWorkConfirmationEmail(attachments);
		}
	}
}
