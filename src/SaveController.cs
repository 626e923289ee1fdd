/*
 * Persists objects through the prefs store as binary-formatted, base64-encoded strings, and can
 * also write an encrypted copy to a file. It also offers typed get and set helpers over the same
 * store. The getters return the caller's default when a key is absent, and the setters flush the
 * store after each write.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public static class SaveController
{
    public static bool HasSaveGame(string prefKey)
    {
        return SPlayerPrefs.HasKey(prefKey);
    }

    /// <summary>
    /// Serializes, encodes as base64 and stores the result under the key. It returns false only
    /// when the store throws PlayerPrefsException, and serializer errors propagate to the caller.
    /// </summary>
    public static bool SavePrefData<T>(string prefKey, T serializableObject)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            bool result = false;
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(ms, serializableObject);

            string temp = Convert.ToBase64String(ms.ToArray());
            try
            {
                SPlayerPrefs.SetString(prefKey, temp);
                result = true;
            }
            catch (PlayerPrefsException)
            {
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// Writes the encrypted base64 text to persistentDataPath as SavedData_&lt;key&gt;.xml. Any
    /// existing file is deleted first, so the new content replaces it completely.
    /// </summary>
    public static bool SavePrefDataInFile<T>(string prefKey, T serializableObject)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            bool result = false;
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(ms, serializableObject);

            string temp = Convert.ToBase64String(ms.ToArray());
            try
            {
                temp = SPlayerPrefs.Encrypt(temp);
                string path = Application.persistentDataPath + "/SavedData_" + prefKey + ".xml";
                if (File.Exists(path))
                    File.Delete(path);
                FileStream fStream = new FileStream(path, FileMode.OpenOrCreate);
                byte[] bytes = Encoding.Default.GetBytes(temp);
                fStream.Write(bytes, 0, bytes.Length);
                fStream.Close();
                return true;
            }
            catch (PlayerPrefsException)
            {
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// A missing key returns default(T), which is null for a class such as SaveData, so callers
    /// check HasSaveGame first. The stored text must be valid base64 of a matching type, or
    /// decoding or the cast throws.
    /// </summary>
    public static T LoadPrefData<T>(string prefKey)
    {
        if (!HasSaveGame(prefKey))
        {
            return default(T);
        }

        string temp = SPlayerPrefs.GetString(prefKey, string.Empty);
        using (MemoryStream mStream = new MemoryStream(Convert.FromBase64String(temp)))
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            return (T)bFormatter.Deserialize(mStream);
        }
    }

    public static void DeleteSaveGame()
    {
        SPlayerPrefs.DeleteKey(Constants.PrefsSaveKey);
    }

    /// <summary>
    /// The HasKey check makes a missing key return the caller's default rather than the store's
    /// fallback. The other getters below follow the same pattern.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetBool(key, false) : defaultValue;
    }
    public static void SetBool(string key, bool value)
    {
        SPlayerPrefs.SetBool(key, value);
        SPlayerPrefs.Save();
    }
    public static float GetFloat(string key, float defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetFloat(key, 0f) : defaultValue;
    }
    public static void SetFloat(string key, float value)
    {
        SPlayerPrefs.SetFloat(key, value);
        SPlayerPrefs.Save();
    }
    public static int GetInt(string key, int defaultValue)
    {
        return SPlayerPrefs.HasKey(key) ? SPlayerPrefs.GetInt(key, 0) : defaultValue;
    }
    public static void SetInt(string key, int value = 0)
    {
        SPlayerPrefs.SetInt(key, value);
        SPlayerPrefs.Save();
    }
    public static string GetString(string key, string defaultValue)
    {
        return (SPlayerPrefs.HasKey(key)) ? SPlayerPrefs.GetString(key, string.Empty) : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        SPlayerPrefs.SetString(key, value);
        SPlayerPrefs.Save();
    }
    /// <summary>
    /// Unlike the setters, this deletes without flushing the store.
    /// </summary>
    public static void DeleteKey(string key)
    {
        SPlayerPrefs.DeleteKey(key);
    }
    public static bool HasKey(string key)
    {
        return SPlayerPrefs.HasKey(key);
    }
    public static void DeleteAll()
    {
        SPlayerPrefs.DeleteAll();
    }
}
