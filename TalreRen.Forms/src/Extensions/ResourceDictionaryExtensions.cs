using System.Collections.Generic;
using Xamarin.Forms;

namespace TalreRen.Forms
{
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// Reads a key as StaticResource does, in the dictionary or one it merges (the App's keys
        /// all sit in merged dictionaries, which the indexer does not read); an absent key throws.
        /// </summary>
        public static object Get(this ResourceDictionary resources, string key) =>
            resources.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
    }
}
