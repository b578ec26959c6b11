// Stand-in for Prime31's P31Prefs (prefs plug-in): stores through PlayerPrefs, bools as 1 or 0.
using UnityEngine;

namespace Prime31
{
    public static class P31Prefs
    {
        public static bool getBool(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public static void setBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
