/*
 * Builds service clients for a given server and converts between .NET values and the service's
 * tagged Property values in both directions. The Property, Entry, Map and Array builders wrap
 * values as string, long, double or boolean properties, and a DateTime is sent as an ISO 8601
 * round-trip string. The readers work the other way: array and map lookups first find an element
 * by index or key, then pass it to the single-Property converters. Those converters accept a few
 * compatible kinds and return the caller's default for null or any other kind.
 */
using System;
using FilingAssistant.VelritoApi;

namespace FilingAssistant
{
	public static class Api
	{
		/// <summary>
		/// The three client factories append a fixed path to server as given, so a trailing slash
		/// on server is kept and the path then contains a double slash.
		/// </summary>
		public static Session SessionClient(String server)
		{
			return new Session() { Url = server + "/api/service/session" };
		}

		public static VelritoApi.Object ObjectClient(String server)
		{
			return new VelritoApi.Object() { Url = server + "/api/service/object" };
		}

		public static FilingAssistant.VelritoApi.FilingAssistant FilingAssistantClient(String server)
		{
            return new FilingAssistant.VelritoApi.FilingAssistant() { Url = server + "/api/service/filingAssistant" };
		}

		/// <summary>
		/// The params array becomes the map's entries directly, so duplicate keys are kept and
		/// lookups by Get return the first match.
		/// </summary>
		public static PropertyMap Map(params PropertyMapEntry[] args)
		{
			return new PropertyMap() { properties = args };
		}

		public static PropertyArray Array(params Property[] args)
		{
			return new PropertyArray() { properties = new PropertyArrayProperties() {Items = args} };
		}

		/// <summary>
		/// Calling ToString on the argument makes a null value throw rather than produce an empty
		/// string property.
		/// </summary>
		public static Property Property(String value)
		{
			return new PropertyString() { value = value.ToString() };
		}

		/// <summary>
		/// valueSpecified is set because XML serialization leaves out a value-type field when its
		/// Specified flag is false.
		/// </summary>
		public static Property Property(long value)
		{
			return new PropertyLong() { value = value, valueSpecified = true };
		}

		public static Property Property(double value)
		{
			return new PropertyDouble() { value = value, valueSpecified = true };
		}

		/// <summary>
		/// Round-trip format "o" keeps fractional seconds and offset information, and GetDate reads
		/// it back with DateTime.Parse.
		/// </summary>
		public static Property Property(DateTime value)
		{
			return Property(value.ToString("o"));
		}

		public static Property Property(bool value)
		{
			return new PropertyBoolean() { value = value, valueSpecified = true };
		}

		public static PropertyMapEntry Entry(String key, String value)
		{
			return new PropertyMapEntry() { key = key, Item = Property(value) };
		}

		public static PropertyMapEntry Entry(String key, long value)
		{
			return new PropertyMapEntry() { key = key, Item = Property(value) };
		}

		public static PropertyMapEntry Entry(String key, double value)
		{
			return new PropertyMapEntry() { key = key, Item = Property(value) };
		}

		public static PropertyMapEntry Entry(String key, DateTime value)
		{
			return Entry(key, value.ToString("o"));
		}

		public static PropertyMapEntry Entry(String key, bool value)
		{
			return new PropertyMapEntry() { key = key, Item = Property(value) };
		}

		/// <summary>
		/// A string is parsed with long.Parse, so non-numeric text throws FormatException instead
		/// of yielding defaultValue.
		/// </summary>
		public static long GetLong(this Property property, long defaultValue)
		{
			if (property is PropertyLong)
				return ((PropertyLong)property).value;
			// The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
			if (property is PropertyDouble)
				return (long)((PropertyDouble)property).value;
			if (property is PropertyString)
				return long.Parse(((PropertyString)property).value);
			return defaultValue;
		}

		/// <summary>
		/// Strings and booleans are not converted and give defaultValue.
		/// </summary>
		public static double GetDouble(this Property property, double defaultValue)
		{
			if (property is PropertyDouble)
				return ((PropertyDouble)property).value;
			if (property is PropertyLong)
				return ((PropertyLong)property).value;
			return defaultValue;
		}

		/// <summary>
		/// Numbers are formatted with the current culture's ToString, so a double may use a comma
		/// as its decimal separator.
		/// </summary>
		public static String GetString(this Property property, String defaultValue)
		{
			if (property is PropertyString)
				return ((PropertyString)property).value;
			if (property is PropertyLong)
				return ((PropertyLong)property).value.ToString();
			if (property is PropertyDouble)
				return ((PropertyDouble)property).value.ToString();
			return defaultValue;
		}

		public static bool GetBool(this Property property, bool defaultValue)
		{
			if (property is PropertyBoolean)
				return ((PropertyBoolean)property).value;
			return defaultValue;
		}

		/// <summary>
		/// The value goes through GetString, so a null or boolean property gives defaultValue,
		/// while a numeric property's digits are handed to DateTime.Parse.
		/// </summary>
		public static DateTime GetDate(this Property property, DateTime defaultValue)
		{
			String value = GetString(property, null);
			if (value == null)
				return defaultValue;
			return DateTime.Parse(value);
		}

		/// <summary>
		/// The `as` cast returns null for a null property or any other kind, which lets the map and
		/// array GetMap and GetArray overloads pass along a missing element as null.
		/// </summary>
		public static PropertyMap GetMap(this Property property)
		{
			return property as PropertyMap;
		}

		public static PropertyArray GetArray(this Property property)
		{
			return property as PropertyArray;
		}

		/// <summary>
		/// Null is returned for a null array or an index past the end, so the typed getters below
		/// fall back to their defaults.
		/// </summary>
		public static Property Get(this PropertyArray propertyArray, int i)
		{
			if (propertyArray == null || i >= propertyArray.properties.Items.Length)
				return null;
			return propertyArray.properties.Items[i];
		}

		/// <summary>
		/// Only long elements are compared, so a double element holding 3.0 does not match a search
		/// for 3.
		/// </summary>
		public static bool Contains(this PropertyArray propertyArray, long value)
		{
			if (propertyArray == null)
				return false;
			foreach (Property property in propertyArray.properties.Items)
			{
				if (property is PropertyLong && ((PropertyLong)property).value.Equals(value))
					return true;
			}
			return false;
		}

		public static long GetLong(this PropertyArray propertyArray, int i, long defaultValue)
		{
			return GetLong(Get(propertyArray, i), defaultValue);
		}

		public static double GetDouble(this PropertyArray propertyArray, int i, double defaultValue)
		{
			return GetDouble(Get(propertyArray, i), defaultValue);
		}

		public static String GetString(this PropertyArray propertyArray, int i, String defaultValue)
		{
			return GetString(Get(propertyArray, i), defaultValue);
		}

		public static DateTime GetDate(this PropertyArray propertyArray, int i, DateTime defaultValue)
		{
			return GetDate(Get(propertyArray, i), defaultValue);
		}

		public static bool GetBool(this PropertyArray propertyArray, int i, bool defaultValue)
		{
			return GetBool(Get(propertyArray, i), defaultValue);
		}

		/// <summary>
		/// When the index is out of range, Get returns null and the extension call on null returns
		/// null rather than throwing.
		/// </summary>
		public static PropertyArray GetArray(this PropertyArray propertyArray, int i)
		{
			return Get(propertyArray, i).GetArray();
		}

		public static PropertyMap GetMap(this PropertyArray propertyArray, int i)
		{
			return Get(propertyArray, i).GetMap();
		}

		/// <summary>
		/// A linear scan that compares keys with ordinal string equality, so matching is
		/// case-sensitive and the first duplicate wins.
		/// </summary>
		public static Property Get(this PropertyMap propertyMap, String key)
		{
			if (propertyMap == null)
				return null;
			foreach (PropertyMapEntry entry in propertyMap.properties)
			{
				if (entry.key == key)
					return entry.Item;
			}
			return null;
		}

		public static long GetLong(this PropertyMap propertyMap, String key, long defaultValue)
		{
			return GetLong(Get(propertyMap, key), defaultValue);
		}

		public static double GetDouble(this PropertyMap propertyMap, String key, double defaultValue)
		{
			return GetDouble(Get(propertyMap, key), defaultValue);
		}

		public static String GetString(this PropertyMap propertyMap, String key, String defaultValue)
		{
			return GetString(Get(propertyMap, key), defaultValue);
		}

		public static DateTime GetDate(this PropertyMap propertyMap, String key, DateTime defaultValue)
		{
			return GetDate(Get(propertyMap, key), defaultValue);
		}

		public static bool GetBool(this PropertyMap propertyMap, String key, bool defaultValue)
		{
			return GetBool(Get(propertyMap, key), defaultValue);
		}

		/// <summary>
		/// A missing key gives null here, as the null Property passes through the extension
		/// GetArray unchanged.
		/// </summary>
		public static PropertyArray GetArray(this PropertyMap propertyMap, String key)
		{
			return Get(propertyMap, key).GetArray();
		}

		public static PropertyMap GetMap(this PropertyMap propertyMap, String key)
		{
			return Get(propertyMap, key).GetMap();
		}
	}
}
