// Values a scene or prefab would set and no code sets: Resources/Prefabs/<scene or prefab path>.json
// holds objects by their path under the root ("" is the root), each with its components and their
// field values (a list of them for several components of one class). A value "@a/b" refers to the
// object at that path (or its component of the field's type); any other string given to an object
// field is a prefab, loaded from that Resources path; one given to an event (a button's onClick) is its
// persistent call, "Class.Method".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class Prefabs
	{
		internal static void Build(string path, GameObject root)
		{
			string file = Path.Combine(Resources.Folder, "Prefabs", path + ".json");
			if (!File.Exists(file)) return;
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			List<(Component, JsonProperty)> values = new List<(Component, JsonProperty)>();
			List<Component> added = new List<Component>();
			foreach (JsonProperty obj in doc.RootElement.EnumerateObject())
			{
				GameObject go = At(root, obj.Name);
				foreach (JsonProperty comp in obj.Value.EnumerateObject())
				{
					if (comp.Name == "active") { go.activeSelfFlag = comp.Value.GetBoolean(); continue; }
					Type type = TypeOf(comp.Name);
					if (comp.Value.ValueKind == JsonValueKind.Array)
					{
						foreach (JsonElement each in comp.Value.EnumerateArray())
						{
							Component one = go.AddComponent(type);
							foreach (JsonProperty field in each.EnumerateObject()) values.Add((one, field));
						}
						continue;
					}
					Component c = go.Find(type);
					if (c == null)
					{
						// Placeholders fill only the fields the file leaves empty, once its values are set.
						bool placeholder = go.placeholder;
						go.placeholder = false;
						added.Add(c = go.AddComponent(type));
						go.placeholder = placeholder;
					}
					foreach (JsonProperty field in comp.Value.EnumerateObject()) values.Add((c, field));
				}
			}
			foreach ((Component c, JsonProperty field) in values)
			{
				const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				FieldInfo f = null;
				for (Type t = c.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(field.Name, all | BindingFlags.DeclaredOnly);
				PropertyInfo p = f != null ? null : c.GetType().GetProperty(field.Name, all) ?? throw new MissingMemberException(c.GetType().Name, field.Name);
				Type type = f?.FieldType ?? p.PropertyType;
				object value = typeof(Events.UnityEvent).IsAssignableFrom(type) ? Call(field.Value.GetString(), type, c.gameObject) : Convert(field.Value, type, root);
				if (f != null) f.SetValue(c, value);
				else p.SetValue(c, value);
			}
			foreach (Component c in added)
				if (c.gameObject.placeholder) Engine.Fill(c, new HashSet<Type> { c.GetType() });
		}

		/// <summary>An event's persistent call "Class.Method": that method of the component of that class on the object or a parent.</summary>
		static object Call(string call, Type type, GameObject owner)
		{
			int dot = call.LastIndexOf('.');
			Events.UnityEventBase e = (Events.UnityEventBase)Activator.CreateInstance(type);
			for (Transform t = owner.transform; e.persistentTarget == null; t = t.parent) e.persistentTarget = t.gameObject.Find(TypeOf(call.Substring(0, dot)));
			e.persistentMethod = call.Substring(dot + 1);
			return e;
		}

		static GameObject At(GameObject root, string path)
		{
			return path.Length == 0 ? root : root.transform.Find(path).gameObject;
		}

		static Type TypeOf(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
		}

		static object Convert(JsonElement value, Type type, GameObject root)
		{
			if (value.ValueKind == JsonValueKind.Null) return null;
			if (value.ValueKind == JsonValueKind.String && value.GetString().StartsWith("@"))
			{
				GameObject go = At(root, value.GetString().Substring(1));
				return type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (value.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type)) return Resources.Load(value.GetString(), type);
			if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				List<object> items = value.EnumerateArray().Select(v => Convert(v, e, root)).ToList();
				Array array = Array.CreateInstance(e, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement v in value.EnumerateArray()) list.Add(Convert(v, type.GetGenericArguments()[0], root));
				return list;
			}
			return value.Deserialize(type, new JsonSerializerOptions { IncludeFields = true });
		}
	}
}
