// Stand-in for Easy Save 2 (ES2, ES2Writer, ES2Reader): each save file is a JSON object of
// tag -> value under UnityEngine.Application.persistentDataPath; values go through System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

public static class ES2
{
	internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
	};

	/// <summary>"file" names a file; "file?tag=name" names one tag in it.</summary>
	public static bool Exists(string path)
	{
		string tag = SplitPath(ref path);
		string file = FilePath(path);
		if (!File.Exists(file))
		{
			return false;
		}
		return tag == null || Load(file).ContainsKey(tag);
	}

	public static void Delete(string path)
	{
		string file = FilePath(path);
		if (File.Exists(file))
		{
			File.Delete(file);
		}
	}

	/// <summary>Cuts a "?tag=" part off the path and returns the tag, or null if there is none.</summary>
	static string SplitPath(ref string path)
	{
		int q = path.IndexOf('?');
		if (q < 0)
		{
			return null;
		}
		string query = path.Substring(q + 1);
		path = path.Substring(0, q);
		foreach (string part in query.Split('&'))
		{
			int eq = part.IndexOf('=');
			if (eq > 0 && string.Equals(part.Substring(0, eq), "tag", StringComparison.OrdinalIgnoreCase))
			{
				return part.Substring(eq + 1);
			}
		}
		return null;
	}

	internal static string FilePath(string path)
	{
		return Path.Combine(UnityEngine.Application.persistentDataPath, path);
	}

	internal static Dictionary<string, JsonElement> Load(string file)
	{
		if (!File.Exists(file))
		{
			return new Dictionary<string, JsonElement>();
		}
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) ?? new Dictionary<string, JsonElement>();
	}
}

/// <summary>Collects tags; Save merges them into the file, keeping the tags it did not write.</summary>
public sealed class ES2Writer : IDisposable
{
	readonly string mFile;
	readonly Dictionary<string, JsonElement> mTags = new Dictionary<string, JsonElement>();

	ES2Writer(string file)
	{
		mFile = file;
	}

	public static ES2Writer Create(string path)
	{
		return new ES2Writer(ES2.FilePath(path));
	}

	public void Write<T>(T param, string tag)
	{
		Put(tag, JsonSerializer.SerializeToElement(param, ES2.Options));
	}

	public void Write<T>(List<T> param, string tag)
	{
		Put(tag, JsonSerializer.SerializeToElement(param, ES2.Options));
	}

	public void Write<T>(HashSet<T> param, string tag)
	{
		Put(tag, JsonSerializer.SerializeToElement(param, ES2.Options));
	}

	void Put(string tag, JsonElement value)
	{
		mTags[tag] = value;
	}

	public void Save()
	{
		Dictionary<string, JsonElement> all = ES2.Load(mFile);
		foreach (KeyValuePair<string, JsonElement> pair in mTags)
		{
			all[pair.Key] = pair.Value;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(mFile));
		string temp = mFile + ".tmp";
		File.WriteAllText(temp, JsonSerializer.Serialize(all));
		File.Move(temp, mFile, true);
	}

	/// <summary>Nothing is held open: tags written but not saved are dropped with the writer.</summary>
	public void Dispose()
	{
	}
}

/// <summary>Reads the file once when created; reading a tag the file lacks throws.</summary>
public sealed class ES2Reader : IDisposable
{
	readonly string mFile;
	readonly Dictionary<string, JsonElement> mTags;

	ES2Reader(string file)
	{
		mFile = file;
		mTags = ES2.Load(file);
	}

	public static ES2Reader Create(string path)
	{
		string file = ES2.FilePath(path);
		if (!File.Exists(file))
		{
			throw new FileNotFoundException("ES2: no save file " + path, file);
		}
		return new ES2Reader(file);
	}

	public T Read<T>(string tag)
	{
		return Get(tag).Deserialize<T>(ES2.Options);
	}

	public List<T> ReadList<T>(string tag)
	{
		return Get(tag).Deserialize<List<T>>(ES2.Options);
	}

	public HashSet<T> ReadHashSet<T>(string tag)
	{
		return Get(tag).Deserialize<HashSet<T>>(ES2.Options);
	}

	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string tag)
	{
		return Get(tag).Deserialize<Dictionary<TKey, TValue>>(ES2.Options);
	}

	JsonElement Get(string tag)
	{
		if (!mTags.TryGetValue(tag, out JsonElement value))
		{
			throw new KeyNotFoundException("ES2: tag '" + tag + "' is not in " + mFile);
		}
		return value;
	}

	/// <summary>Nothing is held open: the file was read whole.</summary>
	public void Dispose()
	{
	}
}
