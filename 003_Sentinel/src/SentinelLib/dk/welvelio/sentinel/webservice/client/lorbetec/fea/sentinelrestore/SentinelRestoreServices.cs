// Client proxy of the central server's restore service (SOAP 1.1, document/literal, as a web reference
// generates it). Service namespace "http://tempuri.org/", SOAPAction "http://tempuri.org/<operation>".
// An XmlNode parameter or result travels wrapped in an element named after it; the payload inside
// carries no namespace. getDataToRestore's bytes travel as base64.
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinelrestore
{
	[WebServiceBinding(Name = "SentinelRestoreServicesSoap", Namespace = "http://tempuri.org/")]
	public class SentinelRestoreServices : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/getRestoreDataPermission")]
		public XmlNode getRestoreDataPermission(string ydernr, string kode)
		{
			return (XmlNode)Invoke("getRestoreDataPermission", new object[] { ydernr, kode })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/setRestoreDataStatus")]
		public XmlNode setRestoreDataStatus(XmlNode XmlReq)
		{
			return (XmlNode)Invoke("setRestoreDataStatus", new object[] { XmlReq })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/buildDataToRestore")]
		public XmlNode buildDataToRestore(string ydernr)
		{
			return (XmlNode)Invoke("buildDataToRestore", new object[] { ydernr })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/getDataToRestore")]
		public byte[] getDataToRestore(string ydernr, string restoreDataId, int from, int maxLen)
		{
			return (byte[])Invoke("getDataToRestore", new object[] { ydernr, restoreDataId, from, maxLen })[0];
		}
	}
}
