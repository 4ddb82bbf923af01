// Stand-in for JSONObject (the Unity asset's JSONObject class): parses JSON text with
// System.Text.Json and gives an object's fields, a number as n and a boolean as b.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	/// <summary>The value when it is a number, else 0.</summary>
	public float n;
	/// <summary>The value when it is a boolean, else false.</summary>
	public bool b;

	readonly Dictionary<string, JSONObject> mFields = new Dictionary<string, JSONObject>();

	/// <summary>Empty or malformed text gives an object with no value and no fields.</summary>
	public JSONObject(string str)
	{
		if (string.IsNullOrWhiteSpace(str))
		{
			return;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str))
			{
				Fill(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			mFields.Clear();
		}
	}

	JSONObject(JsonElement e)
	{
		Fill(e);
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				foreach (JsonProperty p in e.EnumerateObject())
				{
					mFields[p.Name] = new JSONObject(p.Value);
				}
				break;
			case JsonValueKind.Number:
				n = e.GetSingle();
				break;
			case JsonValueKind.True:
				b = true;
				break;
		}
	}

	public bool HasField(string name)
	{
		return mFields.ContainsKey(name);
	}

	/// <summary>The field's value, or null if the object has no such field.</summary>
	public JSONObject GetField(string name)
	{
		return mFields.TryGetValue(name, out JSONObject value) ? value : null;
	}
}
