// Stand-in for Prime31's P31Prefs, which can't be had here: bool and int preferences kept as lines of
// key=value in a small file in Application.persistentDataPath, written on each set so that every value
// survives a relaunch. An unset key reads false or 0.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class P31Prefs
{
    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "P31Prefs.txt"); }
    }

    public static bool hasKey(string key)
    {
        return Read().ContainsKey(key);
    }

    public static bool getBool(string key)
    {
        return getInt(key) != 0;
    }

    public static void setBool(string key, bool value)
    {
        setInt(key, value ? 1 : 0);
    }

    public static int getInt(string key)
    {
        string value;
        return Read().TryGetValue(key, out value) ? int.Parse(value) : 0;
    }

    public static void setInt(string key, int value)
    {
        Dictionary<string, string> prefs = Read();
        prefs[key] = value.ToString();
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pref in prefs) lines.Add(pref.Key + "=" + pref.Value);
        File.WriteAllLines(FilePath, lines);
    }

    /// <summary>
    /// Every set is already on disk, so there is nothing left to write.
    /// </summary>
    public static void synchronize()
    {
    }

    private static Dictionary<string, string> Read()
    {
        Dictionary<string, string> prefs = new Dictionary<string, string>();
        if (!File.Exists(FilePath)) return prefs;
        foreach (string line in File.ReadAllLines(FilePath))
        {
            int split = line.IndexOf('=');
            if (split > 0) prefs[line.Substring(0, split)] = line.Substring(split + 1);
        }
        return prefs;
    }
}
