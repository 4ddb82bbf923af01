using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The game's data, read from one plain JSON file of tables: the root object holds one list of
/// records per schema name, e.g. { "Item": [ { "Id": 1, "Desc": "Coins" } ], "PackSale": [ ... ] }.
/// Each record's keys are the member names of its GameData* class, which is built from the record
/// by System.Text.Json; the managers (GameDataManager subclasses) keep those by Id.
/// </summary>
public static class GDEDataManagerEx
{
    static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions
    {
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
    };

    static Dictionary<string, List<JsonElement>> sTables = null;

    /// <summary>
    /// Loads the data file at path under Resources (Resources.Load&lt;TextAsset&gt;, so the file is
    /// path + ".json" in the Resources folder). Returns false, logs an error and keeps what was
    /// loaded before when the file is missing; a file that is not valid JSON throws.
    /// </summary>
    public static bool InitData(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError("Game data not found: " + path);
            return false;
        }

        Dictionary<string, List<JsonElement>> tables = new Dictionary<string, List<JsonElement>>();
        JsonDocumentOptions options = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };
        using (JsonDocument doc = JsonDocument.Parse(asset.text, options))
        {
            foreach (JsonProperty table in doc.RootElement.EnumerateObject())
            {
                List<JsonElement> records = new List<JsonElement>();
                foreach (JsonElement record in table.Value.EnumerateArray())
                {
                    records.Add(record.Clone());
                }
                tables[table.Name] = records;
            }
        }
        sTables = tables;
        return true;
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
        List<JsonElement> records;
        if (sTables.TryGetValue(schema, out records))
        {
            foreach (JsonElement record in records)
            {
                result.Add(record.Deserialize<T>(sOptions));
            }
        }
        return result;
    }
}
