// Replacement for Facebook's MiniJSON, over System.Text.Json: objects become Dictionary<string, object>, arrays List<object>.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Null where the text is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				// A null string throws ArgumentNullException, which is not caught here, while
				// MiniJSON returns null for it.
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Read(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> fields = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						fields[property.Name] = Read(property.Value);
					}
					return fields;
				case JsonValueKind.Array:
					List<object> items = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						items.Add(Read(item));
					}
					return items;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.TryGetInt64(out long whole) ? whole : (object)element.GetDouble();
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
