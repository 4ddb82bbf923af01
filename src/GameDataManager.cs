using System.Collections.Generic;

/// <summary>
/// Base of the game data managers: each keeps the records of its schemas from GDEDataManagerEx
/// in dictionaries by record Id.
/// </summary>
public class GameDataManager
{
    /// <summary>A record of the game data; Id is its key in the manager's dictionary.</summary>
    public interface IDataWrapper
    {
        int Id { get; }
    }

    /// <summary>Builds Id -> record from the records of a schema; two records with one Id throw.</summary>
    protected static Dictionary<int, IDataWrapper> LoadDic<T>(string schema) where T : IDataWrapper
    {
        Dictionary<int, IDataWrapper> dic = new Dictionary<int, IDataWrapper>();
        foreach (T record in GDEDataManagerEx.GetRecords<T>(schema))
        {
            dic.Add(record.Id, record);
        }
        return dic;
    }

    /// <summary>The record with that Id, or null when there is none.</summary>
    protected static T Find<T>(Dictionary<int, IDataWrapper> dic, int id) where T : class, IDataWrapper
    {
        IDataWrapper record;
        if (dic.TryGetValue(id, out record))
        {
            return record as T;
        }
        return null;
    }
}
