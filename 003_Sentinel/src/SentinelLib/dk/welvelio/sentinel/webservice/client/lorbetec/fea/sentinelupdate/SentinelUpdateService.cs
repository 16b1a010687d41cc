// Client proxy of the central server's update service (SOAP 1.1, document/literal, as a web reference
// generates it). Service namespace "http://tempuri.org/", SOAPAction "http://tempuri.org/<operation>".
// A version answer is a version string, or nil when there is no newer one; packets travel as base64.
using System.Web.Services;
using System.Web.Services.Protocols;

namespace SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinelupdate
{
	[WebServiceBinding(Name = "SentinelUpdateServiceSoap", Namespace = "http://tempuri.org/")]
	public class SentinelUpdateService : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/giveStatus")]
		public void giveStatus(string ydernummer, string version, string eventDesc, bool success, string comment)
		{
			Invoke("giveStatus", new object[] { ydernummer, version, eventDesc, success, comment });
		}

		[SoapDocumentMethod("http://tempuri.org/getNewSentinelVersionNumber")]
		public string getNewSentinelVersionNumber(string ydernummer, string version)
		{
			return (string)Invoke("getNewSentinelVersionNumber", new object[] { ydernummer, version })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/getNewServiceVersionNumber")]
		public string getNewServiceVersionNumber(string ydernummer, string version)
		{
			return (string)Invoke("getNewServiceVersionNumber", new object[] { ydernummer, version })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/getSentinelPacket")]
		public byte[] getSentinelPacket(string ydernummer, string version, int from, int maxLen)
		{
			return (byte[])Invoke("getSentinelPacket", new object[] { ydernummer, version, from, maxLen })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/getServicePacket")]
		public byte[] getServicePacket(string ydernummer, string version, int from, int maxLen)
		{
			return (byte[])Invoke("getServicePacket", new object[] { ydernummer, version, from, maxLen })[0];
		}
	}
}
