/*
 * Stores string settings in one private Android SharedPreferences file, which is opened once in
 * the constructor under a fixed name and used by every method.
 */
using System;
using System.Collections.Generic;
using ApplicationService.Contract.ApplicationPreferences;
using Android.Content;

namespace ApplicationService.Android.ApplicationPreferences;

public class AndroidApplicationPreferencesService : IApplicationPreferencesService
{
    private const string _sharedPreferencesKey = "SHARED_PREFERENCES_KEY";

    private readonly ISharedPreferences _sharedPreferences;

    public AndroidApplicationPreferencesService(Context context)
    {
        _sharedPreferences = context.GetSharedPreferences(_sharedPreferencesKey, FileCreationMode.Private);
    }

    public IEnumerable<string> GetKeys()
    {
        return _sharedPreferences.All.Keys;
    }

    public bool ContainsKey(string key)
    {
        return _sharedPreferences.Contains(key);
    }

    public string GetString(string key)
    {
        // Returns null when the key is absent.
        return _sharedPreferences.GetString(key, null);
    }

    public void Remove(string key)
    {
        var editor = _sharedPreferences.Edit();
        editor.Remove(key);
        // Commit writes synchronously before returning, and its success flag is ignored.
        editor.Commit();
    }

    public void SetString(string key, string value)
    {
        var editor = _sharedPreferences.Edit();
        editor.PutString(key, value);
        // Each set opens its own editor, so every value is written on its own.
        editor.Commit();
    }
}
