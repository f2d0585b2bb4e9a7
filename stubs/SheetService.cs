// Replacement for the cloud spreadsheet service that serves the balance book: reads one CSV file a sheet
// from <SHEET_BOOKS_DIR or the program's folder/books>/<book id>/<sheet>.csv, header row = field names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class SheetService
{
    static string root;

    public static void Init()
    {
        root = Environment.GetEnvironmentVariable("SHEET_BOOKS_DIR") ?? Path.Combine(AppContext.BaseDirectory, "books");
    }

    public static void FetchBook(string id, Action<string, bool> loaded)
    {
        var go = new GameObject("SheetService");
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<Download>().StartCoroutine(Fetch(go, id, loaded));
    }

    static IEnumerator Fetch(GameObject go, string id, Action<string, bool> loaded)
    {
        yield return null;
        bool found = Directory.Exists(Path.Combine(root, id));
        if (!found)
            Debug.LogWarning("Balance book " + id + " not found in " + root);
        UnityEngine.Object.Destroy(go);
        loaded(id, found);
    }

    public static T[] ReadSheet<T>(string id, string sheet)
    {
        var rows = ParseCsv(File.ReadAllText(Path.Combine(root, id, sheet + ".csv")));
        var result = new List<T>();
        for (int r = 1; r < rows.Count; r++)
        {
            object row = Activator.CreateInstance<T>();
            for (int c = 0; c < rows[0].Count && c < rows[r].Count; c++)
            {
                var field = typeof(T).GetField(rows[0][c], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    field.SetValue(row, Convert.ChangeType(rows[r][c], field.FieldType, CultureInfo.InvariantCulture));
            }
            result.Add((T)row);
        }
        return result.ToArray();
    }

    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    cell.Append(text[++i]);
                else if (ch == '"')
                    quoted = false;
                else
                    cell.Append(ch);
            }
            else if (ch == '"')
                quoted = true;
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (ch == '\n')
            {
                row.Add(cell.ToString().TrimEnd('\r'));
                cell.Clear();
                if (row.Count > 1 || row[0].Length > 0)
                    rows.Add(row);
                row = new List<string>();
            }
            else
                cell.Append(ch);
        }
        row.Add(cell.ToString());
        if (row.Count > 1 || row[0].Length > 0)
            rows.Add(row);
        return rows;
    }

    class Download : MonoBehaviour
    {
    }
}
