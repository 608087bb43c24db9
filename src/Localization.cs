using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the tab-separated table Resources/Localization.txt: a header row of language
/// names as SystemLanguage spells them, then one row a key. A language the table lacks gets English.
/// </summary>
public static class Localization
{
    private const string TableName = "Localization";
    private const string DefaultLanguage = "English";

    private static CSVReader Table;

    public static string GetText(string key)
    {
        if (Table == null)
        {
            Table = new CSVReader(TableName);
        }

        List<string> header = Table.data[0];
        int column = header.IndexOf(Application.systemLanguage.ToString());
        if (column < 0)
        {
            column = header.IndexOf(DefaultLanguage);
        }

        for (int i = 1; i < Table.data.Count; i++)
        {
            if (Table.data[i][0] == key)
            {
                return Table.data[i][column];
            }
        }

        throw new KeyNotFoundException("No localization for key " + key);
    }
}
