using System.Collections.Generic;

//========================================================
//Dictionaryの拡張メソッド
//ゲームのフラグ（SaveData.gameBoolDatas / gameIntDatas）の読み書きと
//セーブ用の文字列への変換に使用する
//========================================================
public static class DictionaryExtensions
{
    /// <summary>
    /// The stored value, or defaultValue when the key is absent. Never throws for a missing key.
    /// </summary>
    public static TValue TryGetValueEx<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
    {
        TValue value;
        if (dict != null && dict.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    //キーがあれば上書き、なければ追加
    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        dict[key] = value;
    }

    /// <summary>
    /// The dictionary as a JSON object ({"key": value, ...}), kept in the save because JsonUtility
    /// skips Dictionary fields. LoadDict reads it back.
    /// </summary>
    public static string SaveDict<TKey, TValue>(this Dictionary<TKey, TValue> dict)
    {
        return System.Text.Json.JsonSerializer.Serialize(dict ?? new Dictionary<TKey, TValue>());
    }

    /// <summary>
    /// Puts every entry of a SaveDict string into dict (a new one when dict is null) and returns
    /// it. An entry already in dict is overwritten by the saved one.
    /// </summary>
    public static Dictionary<TKey, TValue> LoadDict<TKey, TValue>(this Dictionary<TKey, TValue> dict, string serialized)
    {
        if (dict == null)
        {
            dict = new Dictionary<TKey, TValue>();
        }
        Dictionary<TKey, TValue> loaded = System.Text.Json.JsonSerializer.Deserialize<Dictionary<TKey, TValue>>(serialized);
        foreach (KeyValuePair<TKey, TValue> pair in loaded)
        {
            dict[pair.Key] = pair.Value;
        }
        return dict;
    }
}
