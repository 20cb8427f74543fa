/*
 * Defines XML-serializable wrapper types for service messages: each lowercase request wrapper
 * holds one argument in arg0, and each matching response wrapper holds the result in return. The
 * config, actions and forms operations each have such a pair. ApiException carries the service's
 * error fields as plain data and does not derive from Exception.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;

namespace FilingAssistant.VelritoApi
{
	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class configResponse
	{
		/// <summary>
		/// Unqualified form serializes the child element without a namespace, while the enclosing
		/// type stays in the service namespace.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ConfigResponse @return { get; set; }
	}

	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class config
	{
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ConfigRequest arg0 { get; set; }
	}

	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class actionsResponse
	{
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ActionsResponse @return { get; set; }
	}

	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class actions
	{
		/// <summary>
		/// actions and forms both take a FilingAssistantRequest, so a single request object can be
		/// sent to either operation.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FilingAssistantRequest arg0 { get; set; }
	}

	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class formsResponse
	{
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FormsResponse @return { get; set; }
	}

	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class forms
	{
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FilingAssistantRequest arg0 { get; set; }
	}

	/// <summary>
	/// A data class for an error the service reports, read from the XML body like any other
	/// message.
	/// </summary>
	[Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("wsdl", "2.0.50727.3038"), XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class ApiException
	{
		/// <summary>
		/// Nullable with IsNullable = true, so a missing code is written as an xsi:nil element and
		/// read back as null, not zero.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<int> errorCode { get; set; }
		
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<int> errorClass { get; set; }
		
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<int> errorKey { get; set; }
		
		/// <summary>
		/// With no IsNullable setting, a null message is left out of the XML instead of being
		/// written as nil.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string message { get; set; }
	}
}
