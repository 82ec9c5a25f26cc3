using System;
using System.Linq;
using System.IO.IsolatedStorage;

namespace Damaged
{
    /// <summary>
    /// Wraps the application-wide isolated storage settings. Changes stay in memory until Save
    /// writes them to the device.
    /// </summary>
    class UserSettings
    {
        IsolatedStorageSettings userSettings;

        public UserSettings()
        {
            userSettings = IsolatedStorageSettings.ApplicationSettings;
        }

        /// <summary>
        /// Returns true when the key was added or its stored value replaced, and false otherwise.
        /// </summary>
        public bool AddOrUpdateValue(string Key, Object value)
        {
            bool valueChanged = false;

            // If the key exists
            if (userSettings.Contains(Key))
            {
                // If the value has changed
                if (!Object.Equals(userSettings[Key], value))
                {
                    // Store the new value
                    userSettings[Key] = value;

                    valueChanged = true;
                }
            }
            // Otherwise create the key.
            else
            {
                userSettings.Add(Key, value);

                valueChanged = true;
            }

            return valueChanged;
        }
        public T GetValueOrDefault<T>(string Key, T defaultValue)
        {
            T value;

            // If the key exists, retrieve the value.
            if (userSettings.Contains(Key))
            {
                // The cast throws InvalidCastException if the stored object is not a T. A missing
                // key returns defaultValue instead.
                value = (T)userSettings[Key];
            }
            // Otherwise, use the default value.
            else
            {
                value = defaultValue;
            }

            return value;
        }
        public void Save()
        {
            userSettings.Save();
        }
    }
}
