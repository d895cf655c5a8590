using System.Collections.Generic;

namespace ApplicationService.Contract.ApplicationPreferences
{
    /// <summary>
    /// Interface for local application settings and preferences
    /// </summary>
    public interface IApplicationPreferencesService
    {
        /// <summary>
        /// Returns a list of all saved keys
        /// </summary>
        /// <returns>The saved keys.</returns>
        IEnumerable<string> GetKeys();

        /// <summary>
        /// Returns the string value of the requested key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>string</returns>
        string GetString(string key);

        /// <summary>
        /// Sets a value for the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SetString(string key, string value);

        /// <summary>
        /// Deletes a value from the preferences
        /// </summary>
        /// <param name="key">Key to delete</param>
        void Remove(string key);

        /// <summary>
        /// Returns if the key is present in the preference storage or not
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Bool</returns>
        bool ContainsKey(string key);
    }
}
