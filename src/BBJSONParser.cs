using System.Collections;
using System.Text.Json;

/// <summary>
/// Decodes JSON into the shapes the scripts read: objects to Hashtable, arrays to ArrayList, numbers
/// to double, and strings, bools and null as themselves.
/// </summary>
public static class BBJSONParser {

	/// <summary>
	/// Bad JSON gives null.
	/// </summary>
	public static object JsonDecode(string json) {
		if (json == null) return null;
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return decodeElement(document.RootElement);
			}
		}
		catch (JsonException) {
			return null;
		}
	}

	private static object decodeElement(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) {
					table[property.Name] = decodeElement(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(decodeElement(item));
				}
				return list;
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
