/*
 * XML-serializable message types for the SOAP calls. Values travel as a small polymorphic tree in
 * which each Property is a string, long, double, boolean, map or array. The XML element name
 * selects which subclass XmlSerializer creates. A map is a sequence of keyed entries, and an array
 * is a wrapper holding its values in order. Request and response classes wrap a session id
 * together with such maps or arrays.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FilingAssistant.VelritoApi
{
	/// <summary>
	/// Abstract root of the value tree; each concrete value kind has its own subclass below.
	/// </summary>
	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public abstract class Property
	{
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyString : Property
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public String value { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyLong : Property
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public long value { get; set; }

		/// <summary>
		/// Follows the XmlSerializer Specified convention: value is written only when this flag is
		/// true, and reading sets it when the element is present.
		/// </summary>
		[XmlIgnore]
		public bool valueSpecified { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyDouble : Property
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public double value { get; set; }

		[XmlIgnore]
		public bool valueSpecified { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyBoolean : Property
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public bool value { get; set; }

		[XmlIgnore]
		public bool valueSpecified { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyMap : Property
	{
		/// <summary>
		/// Entries appear as repeated properties elements directly inside the map, with no wrapping
		/// list element.
		/// </summary>
		[XmlElement("properties", Form = XmlSchemaForm.Unqualified)]
		public PropertyMapEntry[] properties { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyMapEntry
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public String key { get; set; }

		/// <summary>
		/// Each entry holds exactly one value; the element name chooses its type, and the value may
		/// itself be a nested map or array.
		/// </summary>
		[XmlElement("string", typeof(PropertyString), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("long", typeof(PropertyLong), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("double", typeof(PropertyDouble), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("boolean", typeof(PropertyBoolean), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("map", typeof(PropertyMap), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("array", typeof(PropertyArray), Form = XmlSchemaForm.Unqualified)]
		public Property Item { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyArray : Property
	{
		/// <summary>
		/// Unlike in PropertyMap, the values sit inside a single properties element.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertyArrayProperties properties { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class PropertyArrayProperties
	{
		/// <summary>
		/// Stays null when the properties element has no children, which Uploader.Names guards
		/// against.
		/// </summary>
		[XmlElement("string", typeof(PropertyString), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("long", typeof(PropertyLong), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("double", typeof(PropertyDouble), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("boolean", typeof(PropertyBoolean), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("map", typeof(PropertyMap), Form = XmlSchemaForm.Unqualified)]
		[XmlElement("array", typeof(PropertyArray), Form = XmlSchemaForm.Unqualified)]
		public Property[] Items { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class ConfigRequest
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public String sessionId { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class ConfigResponse
	{
		/// <summary>
		/// DropTarget and the tests read its target entry, the parent id given to new top-level
		/// objects.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertyMap config { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class FilingAssistantRequest
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public String sessionId { get; set; }

		/// <summary>
		/// An array of the object ids to evaluate.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertyArray objects { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class ActionsResponse
	{
		/// <summary>
		/// Uploader.Names reads each element as a map with a name entry.
		/// </summary>
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertyArray actions { get; set; }
	}

	[XmlType(Namespace = "http://velrito.com/api/service/1.0")]
	public class FormsResponse
	{
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public PropertyArray forms { get; set; }
	}
}
