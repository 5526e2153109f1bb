using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The shipped English table: each key stands for a list of phrases.
/// </summary>
public static class Localization
{
    static Dictionary<string, List<string>> table;

    /// <summary>
    /// The phrases of key; an empty list where the table has none.
    /// </summary>
    public static List<string> ListT(this string key)
    {
        if (table == null)
            table = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(Resources.Load("Localization/English").ToString());
        List<string> phrases;
        return table.TryGetValue(key, out phrases) ? new List<string>(phrases) : new List<string>();
    }
}
