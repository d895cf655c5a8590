using Data.RealmDatabase.Model.Synchronization;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Business.Extension.ProjectMetadata
{
    /// <summary>
    /// RealmSynchronizationSessionAttempt specific extension methods for metadata manipulation
    /// </summary>
    internal static class RealmSynchronizationSessionAttemptExtensions
    {
        /// <summary>
        /// Parses metadataDictionary from realmSynchronizationSessionAttempt and converts it into a string / object dictionary
        /// </summary>
        /// <param name="realmSynchronizationSessionAttempt">Session attempt to parse metadataDictionary from</param>
        /// <returns>Dictionary of metadata in key value form</returns>
        public static IDictionary<string, object> GetMetadataDictionary(this RealmSynchronizationSessionAttempt realmSynchronizationSessionAttempt)
        {
            // A null or empty string and JSON that fails to parse both yield an empty dictionary,
            // so callers never see an exception here and a corrupt value is silently treated as no
            // metadata.
            try
            {
                // Retrieve metadata string from session attempt instance
                string metadataString = realmSynchronizationSessionAttempt.MetaData;

                // If the metadata string is null or empty, return an empty dictionary, 
                // otherwise parse the string and return a dictionary of key value metadata
                return string.IsNullOrEmpty(metadataString)
                    ? new Dictionary<string, object>()
                    : JsonConvert.DeserializeObject<Dictionary<string, object>>(metadataString);
            }
            catch
            {
                // If any error in deserialization occurs, return an empty dictionary
                return new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Sets the database attribute string for RealmSynchronizationSessionAttempt.MetaData from a dictionary with key value pairs
        /// </summary>
        /// <param name="realmSynchronizationSessionAttempt">Session attempt instance being updated</param>
        /// <param name="metaData">Dictionary to parse for serialization to json string</param>
        public static void SetMetadataDictionary(this RealmSynchronizationSessionAttempt realmSynchronizationSessionAttempt, IDictionary<string, object> metaData)
        {
            // Create a new serializer with camel cased property names
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                Formatting = Formatting.None
            };

            // Serialize into a json string and assign to model
            string jsonString = JsonConvert.SerializeObject(metaData, jsonSerializerSettings);
            // The whole MetaData string is replaced, not merged, so keys missing from metaData are
            // dropped from the stored value.
            realmSynchronizationSessionAttempt.MetaData = jsonString;
        }

        /// <summary>
        /// Adds or updates a metadata property on the attempt's metadata dictionary
        /// </summary>
        /// <typeparam name="TValue">Value type of the metadata value being inserted/updated</typeparam>
        /// <param name="realmSynchronizationSessionAttempt">Instance to apply metadata modification on</param>
        /// <param name="key">Metadata object key to insert or update value against</param>
        /// <param name="value">Metadata object value for the given key</param>
        public static void SetMetadataProperty<TValue>(this RealmSynchronizationSessionAttempt realmSynchronizationSessionAttempt, string key, TValue value)
        {
            // Retrieve metadata dictionary, insert/update the key value pair, and save back to session attempt metadata
            var metadataDictionary = realmSynchronizationSessionAttempt.GetMetadataDictionary();
            // Indexer assignment inserts a new key or overwrites an existing one, so repeated
            // calls with the same key never throw on duplicates.
            metadataDictionary[key] = value;
            // Writing back re-serializes every entry with camel-case property names, so nested
            // object properties read earlier may come back under different casing; if the stored
            // string was unreadable, the prior content is lost and only this key survives.
            realmSynchronizationSessionAttempt.SetMetadataDictionary(metadataDictionary);
        }
    }
}
