using UnityEngine;
using System;
using System.Collections.Generic;

public class DataStore : IDataStore
{
    public DataStore()
    {

    }


    /// <summary>
    /// The PlayerData options that hold a stored value.
    /// </summary>
    public List<PlayerData> GetPlayerOptions()
    {
        List<PlayerData> options = new List<PlayerData>();
        foreach (PlayerData option in Enum.GetValues(typeof(PlayerData)))
        {
            if (PlayerPrefs.HasKey(option.ToString()))
            {
                options.Add(option);
            }
        }
        return options;
    }

    public void ForceWrite() {
        // PlayerPrefs.Save flushes pending writes to disk right away instead of waiting for the
        // normal save.
        PlayerPrefs.Save();
    }

    public void SetPlayerOption<T>(string option, T value)
    {
        // Only int, string and float values are stored; any other type is silently dropped.
        if (value.GetType() == typeof(int))
        {
            PlayerPrefs.SetInt(option, (int)(object)value);
        }
        else if (value.GetType() == typeof(string))
        {
            PlayerPrefs.SetString(option, (string)(object)value);
        }
        else if (value.GetType() == typeof(float))
        {
            PlayerPrefs.SetFloat(option, (float)(object)value);
        }
        // if PlayerPrefs isn't your cup of tea, or you're simply short on PlayerPrefs you can use an alternate method here
    }


    /// <summary>
    /// The second argument supplies both the type and the default; a key that is missing returns
    /// PlayerPrefs' own default (0 or an empty string), not this value.
    /// </summary>
    public T GetPlayerOption<T>(string option, T value)
    {
        // Calling GetType on a null string default throws.
        if (value.GetType() == typeof(int))
        {
            value = (T)(object)PlayerPrefs.GetInt(option);
        }
        else if (value.GetType() == typeof(string))
        {
            value = (T)(object)PlayerPrefs.GetString(option);
        }
        else if (value.GetType() == typeof(float))
        {
            value = (T)(object)PlayerPrefs.GetFloat(option);
        }
        // if PlayerPrefs isn't your cup of tea, or you're simply short on PlayerPrefs you can use an alternate method here

        return value;
    }
}
