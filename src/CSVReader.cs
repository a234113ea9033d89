using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader : Immortal<CSVReader>
{
    /// <summary>
    /// Reads Resources/&lt;path&gt;.csv: the first row names the columns, and each later row becomes
    /// one dictionary of column name to text. Hands null when the file is missing, and calls back
    /// at once.
    /// </summary>
    public void ReadNew(string path, Action<List<Dictionary<string, object>>> finish)
    {
        TextAsset data = Resources.Load<TextAsset>(path);
        if (data == null)
        {
            finish(null);
            return;
        }

        string[] lines = data.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(',');
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
                entry[header[j]] = j < values.Length ? values[j] : "";
            list.Add(entry);
        }
        finish(list);
    }
}
