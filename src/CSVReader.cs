/*
 * Loads a Resources text asset and splits it into rows on newlines and cells on tabs, exposing the
 * grid through data.
 */
using System.Collections.Generic;
using UnityEngine;
public class CSVReader
{
    private List<List<string>> _data;
    private string _text;

    public CSVReader(string assetName)
    {
        TextAsset csvText = Resources.Load<TextAsset>(assetName);
        _text = csvText.text;
        init();
    }

    public List<List<string>> data { get { return _data; } }

    private void init()
    {
        var rows = _text.Split('\n');
        _data = new List<List<string>>();
        for (int i = 0; i < rows.Length; i++)
        {
            var columns = rows[i].Split('\t');
            _data.Add(new List<string>());
            for (int j = 0; j < columns.Length; j++)
            {
                _data[i].Add(columns[j]);
                // Cells hold no newline after the split, so the second loop does the work: each
                // pass cuts from the last carriage return, so "abc\r" becomes "abc".
                while (_data[i][j].LastIndexOf("\n") >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, _data[i][j].LastIndexOf("\n"));
                }
                while (_data[i][j].LastIndexOf("\r") >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, _data[i][j].LastIndexOf("\r"));
                }
            }
        }
        for (int i = 0; i < _data.Count; i++)
        {
            for (int j = 0; j < _data[i].Count; j++)
            {
                // Escapes are expanded only after splitting, so a backslash-n inside a cell
                // becomes a line break without starting a new row.
                _data[i][j] = _data[i][j].Replace("\\n", "\n");
                _data[i][j] = _data[i][j].Replace("\\t", "\t");
            }
        }
    }
}
