/*
 * Each getter rereads the whole file through Read and then parses the value. The int and float
 * getters throw when the key is missing or its value is not a number, because the parse methods
 * reject null and malformed text.
 */
using UnityEngine;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads the key=value lines of StreamingAssets/Config.txt.
/// </summary>
public static class ToolReadInConfig {

    static string Read(string key)
    {
        foreach (string line in File.ReadAllLines(Application.streamingAssetsPath + "/Config.txt"))
        {
            // Splitting into at most two parts lets a value contain '=': "a=b=c" gives key a and
            // value b=c.
            string[] pair = line.Split(new char[] { '=' }, 2);
            // Lines without '=' are skipped, keys match case-sensitively, and the first matching
            // line wins.
            if (pair.Length == 2 && pair[0].Trim() == key)
            {
                return pair[1].Trim();
            }
        }
        // A missing key gives null, which the string getters return unchanged.
        return null;
    }

    public static string ReadInURL()
    {
        return Read("URL");
    }

    public static string ReadInState()
    {
        return Read("State");
    }

    public static int ReadInTime()
    {
        return int.Parse(Read("Time"));
    }

    public static int ReadInBanQuan()
    {
        return int.Parse(Read("BanQuan"));
    }

    public static int ReadInLoadQR()
    {
        return int.Parse(Read("LoadQR"));
    }

    public static int ReadInIsDanMu()
    {
        return int.Parse(Read("IsDanMu"));
    }

    public static int ReadInShareType()
    {
        return int.Parse(Read("ShareType"));
    }

    public static int ReadInBallNum()
    {
        return int.Parse(Read("BallNum"));
    }

    public static int ReadInHasBall()
    {
        return int.Parse(Read("hasBall"));
    }

    public static int ReadInHead()
    {
        return int.Parse(Read("Head"));
    }

    public static float ReadInShaderScale()
    {
        // The invariant culture reads "1.5" as 1.5 whatever the machine's locale.
        return float.Parse(Read("ShaderScale"), CultureInfo.InvariantCulture);
    }
}
