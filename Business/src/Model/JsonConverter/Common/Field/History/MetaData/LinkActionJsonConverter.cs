/*
 * Converts LinkAction to and from JSON for Newtonsoft.Json. Reading accepts the strings "add" and
 * "remove" or an integer. Writing always emits a string.
 */
using Newtonsoft.Json;
using System;
using LinkAction = Business.Contract.Model.Common.Field.History.MetaData.LinkAction;

namespace Business.Model.JsonConverter.Common.Field.History.MetaData
{
    internal class
        LinkActionJsonConverter : JsonConverter<Business.Contract.Model.Common.Field.History.MetaData.LinkAction>
    {
        public override Business.Contract.Model.Common.Field.History.MetaData.LinkAction ReadJson(JsonReader reader,
            Type objectType,
            Business.Contract.Model.Common.Field.History.MetaData.LinkAction existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            // Accepts the strings "add"/"remove" or an int; anything else, including another
            // string, becomes Unknown.
            var value = reader.Value;
            // Json.NET reports JSON integers as long, so numeric tokens reach the long case, and
            // the cast keeps any number, e.g. 7 becomes (LinkAction)7 even without a matching
            // member.
            return value switch
            {
                "add" => LinkAction.Add,
                "remove" => LinkAction.Remove,
                long x => (Business.Contract.Model.Common.Field.History.MetaData.LinkAction)x,
                _ => LinkAction.Unknown
            };
        }

        public override void WriteJson(JsonWriter writer, Business.Contract.Model.Common.Field.History.MetaData.LinkAction value,
            JsonSerializer serializer)
        {
            // Values other than Add and Remove are written as an empty string, which reads back as
            // None.
            var action = string.Empty;
            // Example: Add writes "add", while Unknown matches no case and writes the empty
            // string.
            switch (value) {
                case LinkAction.Add:
                    action = "add";
                    break;
                case LinkAction.Remove:
                    action = "remove";
                    break;
            }

            writer.WriteValue(action);
        }
    }
}
