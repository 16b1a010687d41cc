// Client proxy of the central server's data service (SOAP 1.1, document/literal, as a web reference
// generates it). Service namespace "http://tempuri.org/", SOAPAction "http://tempuri.org/<operation>".
// An XmlNode parameter or result travels wrapped in an element named after it (<XmlProjectReq>,
// <getProjectStatusResult>, ...); the payload inside carries no namespace.
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinel
{
	[WebServiceBinding(Name = "SentinelServicesSoap", Namespace = "http://tempuri.org/")]
	public class SentinelServices : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/getProjectStatus")]
		public XmlNode getProjectStatus(XmlNode XmlProjectReq)
		{
			return (XmlNode)Invoke("getProjectStatus", new object[] { XmlProjectReq })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetChanges")]
		public XmlNode GetChanges(XmlNode request)
		{
			return (XmlNode)Invoke("GetChanges", new object[] { request })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/SubmitChanges")]
		public XmlNode SubmitChanges(XmlNode request)
		{
			return (XmlNode)Invoke("SubmitChanges", new object[] { request })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/submitData2")]
		public XmlNode submitData2(XmlNode XmlDataBlock)
		{
			return (XmlNode)Invoke("submitData2", new object[] { XmlDataBlock })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/retrieveData")]
		public XmlNode retrieveData(XmlNode XmlDataBlock)
		{
			return (XmlNode)Invoke("retrieveData", new object[] { XmlDataBlock })[0];
		}
	}
}
