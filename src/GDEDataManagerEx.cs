using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's data, read from one plain JSON file of tables: the root object holds one list of
/// records per schema name, e.g. { "Item": [ { "Id": 1, "Desc": "Coins" } ], "PackSale": [ ... ] }.
/// Each record's keys are the member names of its GameData* class, which is built from the record
/// by Build; the managers (GameDataManager subclasses) keep those by Id.
/// </summary>
public static class GDEDataManagerEx
{
    static Dictionary<string, object> sTables = null;

    /// <summary>
    /// Loads the data file at path under Resources (Resources.Load&lt;TextAsset&gt;, so the file is
    /// path + ".json" in the Resources folder).
    /// </summary>
    public static void InitData(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        sTables = new Dictionary<string, object>((Dictionary<string, object>)MiniJSON.Json.Deserialize(asset.text));
    }

    public static bool GotData()
    {
        return sTables != null;
    }

    /// <summary>
    /// The records of one schema, each built as a T. A schema the file does not hold has no
    /// records. Throws when no data file has been loaded yet.
    /// </summary>
    public static List<T> GetRecords<T>(string schema)
    {
        if (sTables == null)
        {
            throw new InvalidOperationException("Game data is not loaded: call GDEDataManagerEx.InitData first (schema " + schema + ")");
        }

        List<T> result = new List<T>();
        object records;
        if (sTables.TryGetValue(schema, out records))
        {
            foreach (object record in (List<object>)records)
            {
                result.Add((T)Build(typeof(T), record));
            }
        }
        return result;
    }

    /// <summary>
    /// Builds a value of type from what MiniJSON.Json.Deserialize gives: a record sets the writable
    /// public properties named by its keys (other keys are skipped) or fills a dictionary, a list
    /// fills a List&lt;&gt;, numbers become the number or enum type.
    /// </summary>
    public static object Build(Type type, object value)
    {
        Dictionary<string, object> record = value as Dictionary<string, object>;
        if (record != null)
        {
            object result = Activator.CreateInstance(type);
            IDictionary dic = result as IDictionary;
            foreach (KeyValuePair<string, object> entry in record)
            {
                if (dic != null)
                {
                    Type[] args = type.GetGenericArguments();
                    dic.Add(Build(args[0], entry.Key), Build(args[1], entry.Value));
                    continue;
                }
                PropertyInfo property = type.GetProperty(entry.Key);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(result, Build(property.PropertyType, entry.Value));
                }
            }
            return result;
        }
        List<object> list = value as List<object>;
        if (list != null)
        {
            IList result = (IList)Activator.CreateInstance(type);
            foreach (object item in list)
            {
                result.Add(Build(type.GetGenericArguments()[0], item));
            }
            return result;
        }
        return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
