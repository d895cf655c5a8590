/*
 * Reads and writes LinkType as JSON for Json.NET. Reading accepts either a lower-case name or a
 * number, while writing always emits a string.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using System;

namespace Business.Model.JsonConverter.Common.Field.History.MetaData
{
    class LinkTypeJsonConverter : Newtonsoft.Json.JsonConverter<LinkType>
    {
        public override LinkType ReadJson(JsonReader reader, Type objectType, LinkType existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Json.NET's text reader reports JSON integers as long, which the long branch handles.
            // Other tokens arrive as string, bool, double or null.
            var token = reader.Value;

            // Text Types
            if (token is string s)
            {
                // Only the three exact lower-case names match, so any other string, such as
                // "Issue", falls through to Unknown.
                switch (s)
                {
                    case "issue": return LinkType.Issue;
                    case "process": return LinkType.Process;
                    case "document": return LinkType.Document;
                }
            }
            // Numeric Types
            else if (token is int i)
            {
                // A number is cast straight to the enum, so any integer is accepted as is, with no
                // check that a member is defined for it.
                return (LinkType)i;
            }
            else if (token is long l)
            {
                return (LinkType)l;
            }

            // Reached for null, booleans, floating-point numbers, unmatched strings and any other
            // token type.
            return LinkType.Unknown;
        }

        public override void WriteJson(JsonWriter writer, LinkType value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Values other than Issue, Process and Document, including Unknown, are written as an
            // empty string, which ReadJson then reads back as Unknown.
            string outputString = string.Empty;
            switch (value)
            {
                case LinkType.Issue: outputString = "issue"; break;
                case LinkType.Process: outputString = "process"; break;
                case LinkType.Document: outputString = "document"; break;
            }
            writer.WriteValue(outputString);
        }
    }
}
