/*
 * Keeps key/value settings in the application's isolated storage, with an in-memory dictionary in
 * front of it. Store saves only when the key is new or its value has changed, then refreshes the
 * cache. Load answers from the cache first, then from the settings or the given default, and
 * caches whatever it returns. Only the cache is locked.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;

namespace Analytics
{
    class IsolatedSettingsCache
    {
        static readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        static readonly Dictionary<string, object> cache = new Dictionary<string, object>();

        public static void Store(string key, object value)
        {
            Boolean saveNeeded = false;
            try {
                if (settings.Contains(key))
                {
                    // The values are typed object, so != compares references, and a separately
                    // boxed equal number still counts as changed.
                    if (settings[key] != value)
                    {
                        settings[key] = value;
                        saveNeeded = true;
                    }
                } else {
                    settings.Add(key, value);
                    saveNeeded = true;
                }
            } catch (KeyNotFoundException) {
                settings.Add (key, value);
                saveNeeded = true;
            } catch (ArgumentException) {
                settings.Add(key, value);
                saveNeeded = true;
            }

            if(saveNeeded)
            {
                SaveSettings();
                UpdateCache(key, value);
            }
        }

        public static T Load<T>(string key, T defaultValue)
        {
            T result;
            object obj = null;

            lock (cache)
            {
                if (cache.TryGetValue(key, out obj))
                {
                    // A value cached under another type makes this cast throw
                    // InvalidCastException, which nothing here catches.
                    result = (T)obj;
                    return result;
                }
            }

            try
            {
                if (settings.Contains(key))
                {
                    result = (T)settings[key];
                } else {
                    result = defaultValue;
                }
            } catch (KeyNotFoundException)
            {
                result = defaultValue;
            } catch (ArgumentException)
            {
                result = defaultValue;
            }

            // A default is cached as well: Load("n", 5) on a missing key returns 5, and a later
            // Load("n", 7) then also returns 5.
            UpdateCache(key, result);
            return result;
        }

        private static void UpdateCache(string key, object value)
        {
            lock (cache){
                if (cache.ContainsKey(key))
                {
                    cache[key] = value;
                }
                else
                {
                    cache.Add(key, value);
                }
            }
        }

        private static void SaveSettings()
        {
            settings.Save();
        }
    }
}
