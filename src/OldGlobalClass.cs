/*
 * Reads PlayerPrefs settings: a balance id, an ads flag that is true while NoAds is 0, and named
 * rates defaulting to 1 unless defaultOff.
 */
using UnityEngine;

public static class OldGlobalClass
{
    public static string CloudBalanceId
    {
        get { return PlayerPrefs.GetString("CloudBalanceId", "balance"); }
    }

    public static bool IsAdsEnabled()
    {
        return PlayerPrefs.GetInt("NoAds", 0) == 0;
    }

    public static int GetRate(string name, bool defaultOff)
    {
        return PlayerPrefs.GetInt(name, defaultOff ? 0 : 1);
    }
}
