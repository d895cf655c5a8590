// Stands in for Xamarin.Essentials' Preferences and SecureStorage: as on Android, each is a shared preferences
// file of the app (the Mono.Android stand-in keeps it under the data folder). Nothing is encrypted here.
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Essentials
{
    public static partial class Preferences
    {
        private static ISharedPreferences Store => global::Android.App.Application.Context.GetSharedPreferences("xamarinessentials", FileCreationMode.Private);

        public static bool ContainsKey(string key) => Store.Contains(key);

        public static string Get(string key, string defaultValue) => Store.GetString(key, defaultValue);

        public static void Set(string key, string value) => Store.Edit().PutString(key, value).Commit();

        public static void Remove(string key) => Store.Edit().Remove(key).Commit();

        public static void Clear() => Store.Edit().Clear().Commit();
    }

    public static partial class SecureStorage
    {
        private static ISharedPreferences Store => global::Android.App.Application.Context.GetSharedPreferences("xamarinessentials.securestorage", FileCreationMode.Private);

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.GetString(key, null));

        public static Task SetAsync(string key, string value)
        {
            Store.Edit().PutString(key, value).Commit();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Answers whether the key was stored.
        /// </summary>
        public static bool Remove(string key)
        {
            if (!Store.Contains(key))
            {
                return false;
            }
            Store.Edit().Remove(key).Commit();
            return true;
        }

        public static void RemoveAll() => Store.Edit().Clear().Commit();
    }
}
