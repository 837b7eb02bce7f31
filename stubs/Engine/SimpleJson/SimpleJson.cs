// Stand-in for the single-file SimpleJson library (namespace SimpleJson: SimpleJson.DeserializeObject,
// JsonObject). Parsing is handed on to System.Text.Json. Objects come back as JsonObject, arrays as
// List<object>, strings as string, whole numbers as long, other numbers as double, true/false as bool,
// null as null. Malformed text throws System.Text.Json.JsonException.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
	public class JsonObject
	{
		private readonly Dictionary<string, object> m_dictMembers = new Dictionary<string, object>();

		public object this[string key]
		{
			get { return m_dictMembers[key]; }
		}

		public bool ContainsKey(string key)
		{
			return m_dictMembers.ContainsKey(key);
		}

		internal void Set(string key, object value)
		{
			m_dictMembers[key] = value;
		}
	}

	public static class SimpleJson
	{
		public static object DeserializeObject(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return FromElement(doc.RootElement);
			}
		}

		private static object FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject obj = new JsonObject();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj.Set(property.Name, FromElement(property.Value));
					}
					return obj;
				case JsonValueKind.Array:
					List<object> lst = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						lst.Add(FromElement(item));
					}
					return lst;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long nValue;
					if (element.TryGetInt64(out nValue))
					{
						return nValue;
					}
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
