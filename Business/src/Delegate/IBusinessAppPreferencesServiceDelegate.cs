/*
 * Declares a string preference store that lists its keys and reads or writes a value by key.
 */
using System.Collections.Generic;

namespace Business.Delegate
{
    public interface IBusinessAppPreferencesServiceDelegate
    {
        IEnumerable<string> GetKeys();

        string GetString(string key);

        void SetString(string key, string value);
    }
}
