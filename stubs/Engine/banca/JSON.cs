// Stand-in for banca.JSON / banca.JSONNode, the SimpleJSON-style parser the update gate reads its
// HTTP answers with. Parsing is handed on to System.Text.Json; the result is a tree of JSONNode.
using System.Collections.Generic;
using System.Text.Json;

namespace banca
{
	public class JSONNode
	{
		private Dictionary<string, JSONNode> m_dictChildren;
		private string m_strValue;

		// A missing key, a JSON null or indexing a non-object gives null, so callers test "== null".
		public JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (m_dictChildren != null && m_dictChildren.TryGetValue(aKey, out node))
				{
					return node;
				}
				return null;
			}
		}

		// Strings give their text, numbers and booleans their JSON text, objects and arrays "".
		public string Value
		{
			get { return m_strValue; }
		}

		public static explicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		internal static JSONNode FromElement(JsonElement element)
		{
			JSONNode node = new JSONNode();
			switch (element.ValueKind)
			{
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return null;
				case JsonValueKind.Object:
					node.m_strValue = string.Empty;
					node.m_dictChildren = new Dictionary<string, JSONNode>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						node.m_dictChildren[property.Name] = FromElement(property.Value);
					}
					break;
				case JsonValueKind.Array:
					node.m_strValue = string.Empty;
					break;
				case JsonValueKind.String:
					node.m_strValue = element.GetString();
					break;
				default:
					node.m_strValue = element.GetRawText();
					break;
			}
			return node;
		}
	}

	public static class JSON
	{
		// Empty text gives null; malformed text throws System.Text.Json.JsonException.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
			{
				return JSONNode.FromElement(doc.RootElement);
			}
		}
	}
}
