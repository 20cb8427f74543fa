/*
 * SOAP client proxies for three server endpoints. Each call goes through
 * SoapHttpClientProtocol.Invoke with the operation name and its arguments and returns the first
 * result. Session.login yields the session id that every Object and FilingAssistant call takes.
 * The FilingAssistant operations use bare parameters, so each sends a single wrapper object as the
 * whole message body.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FilingAssistant.VelritoApi
{
	[WebServiceBinding(Name = "SessionBinding", Namespace = "http://velrito.com/api/service/1.0")]
	public class Session : SoapHttpClientProtocol
	{
		/// <summary>
		/// Returns the session id string; a rejected login surfaces as a SoapException.
		/// </summary>
		[SoapDocumentMethod("")]
		[return: XmlElement("return", Form = XmlSchemaForm.Unqualified)]
		public String login([XmlElement(Form = XmlSchemaForm.Unqualified)] String arg0, [XmlElement(Form = XmlSchemaForm.Unqualified)] String arg1)
		{
			return (String)Invoke("login", new object[] { arg0, arg1 })[0];
		}
	}

	[WebServiceBinding(Name = "ObjectBinding", Namespace = "http://velrito.com/api/service/1.0")]
	public class Object : SoapHttpClientProtocol
	{
		/// <summary>
		/// Takes a map with parent, name and folder entries, as Uploader builds it, and returns the
		/// new object's id.
		/// </summary>
		[SoapDocumentMethod("")]
		[return: XmlElement("return", Form = XmlSchemaForm.Unqualified)]
		public long create([XmlElement(Form = XmlSchemaForm.Unqualified)] String arg0, [XmlElement(Form = XmlSchemaForm.Unqualified)] PropertyMap arg1)
		{
			return (long)Invoke("create", new object[] { arg0, arg1 })[0];
		}

		/// <summary>
		/// arg1 is the object id, arg2 the byte offset and arg3 the chunk, which is sent
		/// base64-encoded.
		/// </summary>
		[SoapDocumentMethod("")]
		public void upload([XmlElement(Form = XmlSchemaForm.Unqualified)] String arg0, [XmlElement(Form = XmlSchemaForm.Unqualified)] long arg1, [XmlElement(Form = XmlSchemaForm.Unqualified)] long arg2, [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "base64Binary")] byte[] arg3)
		{
			Invoke("upload", new object[] { arg0, arg1, arg2, arg3 });
		}
	}

	[WebServiceBinding(Name = "FilingAssistantBinding", Namespace = "http://velrito.com/api/service/1.0")]
	public class FilingAssistant : SoapHttpClientProtocol
	{
		/// <summary>
		/// These wrappers carry the session id inside the request object rather than as a separate
		/// argument.
		/// </summary>
		[SoapDocumentMethod("", ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement("configResponse")]
		public configResponse config([XmlElement("config")] config request)
		{
			return (configResponse)Invoke("config", new object[] { request })[0];
		}

		[SoapDocumentMethod("", ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement("actionsResponse")]
		public actionsResponse actions([XmlElement("actions")] actions request)
		{
			return (actionsResponse)Invoke("actions", new object[] { request })[0];
		}

		[SoapDocumentMethod("", ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement("formsResponse")]
		public formsResponse forms([XmlElement("forms")] forms request)
		{
			return (formsResponse)Invoke("forms", new object[] { request })[0];
		}
	}
}
