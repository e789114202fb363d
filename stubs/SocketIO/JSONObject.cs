// Replacement for the Socket.IO client's JSONObject, over System.Text.Json: fields keep their order, numbers are floats.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL,
	}

	public Type type;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT)
		{
			list = new List<JSONObject>();
		}
		if (t == Type.OBJECT)
		{
			keys = new List<string>();
		}
	}

	public JSONObject(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			Read(document.RootElement);
		}
	}

	JSONObject(JsonElement element)
	{
		Read(element);
	}

	void Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					keys.Add(property.Name);
					list.Add(new JSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(new JSONObject(item));
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = element.GetSingle();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = element.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public void AddField(string name, string value) { AddField(name, new JSONObject(Type.STRING) { str = value }); }
	public void AddField(string name, int value) { AddField(name, new JSONObject(Type.NUMBER) { n = value }); }
	public void AddField(string name, bool value) { AddField(name, new JSONObject(Type.BOOL) { b = value }); }

	public void AddField(string name, JSONObject value)
	{
		// keys is null on a string, number, bool or null value, so this throws. The Socket.IO
		// JSONObject first turns such a value into an object, and it skips a null value instead of
		// adding it.
		keys.Add(name);
		list.Add(value);
	}

	/// <summary>
	/// list is null on a string, number, bool or null value, so these Add overloads throw; the
	/// Socket.IO JSONObject first turns such a value into an array.
	/// </summary>
	public void Add(string value) { list.Add(new JSONObject(Type.STRING) { str = value }); }
	public void Add(int value) { list.Add(new JSONObject(Type.NUMBER) { n = value }); }
	public void Add(float value) { list.Add(new JSONObject(Type.NUMBER) { n = value }); }
	public void Add(bool value) { list.Add(new JSONObject(Type.BOOL) { b = value }); }
	public void Add(JSONObject value) { list.Add(value); }

	/// <summary>
	/// The field of that name, or null.
	/// </summary>
	public JSONObject GetField(string name)
	{
		int index = keys == null ? -1 : keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public JSONObject this[int index] { get { return list[index]; } }

	public override string ToString()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				Write(writer);
			}
			return System.Text.Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter writer)
	{
		switch (type)
		{
			case Type.OBJECT:
				writer.WriteStartObject();
				for (int i = 0; i < list.Count; i++)
				{
					writer.WritePropertyName(keys[i]);
					list[i].Write(writer);
				}
				writer.WriteEndObject();
				break;
			case Type.ARRAY:
				writer.WriteStartArray();
				foreach (JSONObject item in list)
				{
					item.Write(writer);
				}
				writer.WriteEndArray();
				break;
			case Type.STRING:
				writer.WriteStringValue(str);
				break;
			case Type.NUMBER:
				writer.WriteNumberValue(n);
				break;
			case Type.BOOL:
				writer.WriteBooleanValue(b);
				break;
			default:
				writer.WriteNullValue();
				break;
		}
	}
}
