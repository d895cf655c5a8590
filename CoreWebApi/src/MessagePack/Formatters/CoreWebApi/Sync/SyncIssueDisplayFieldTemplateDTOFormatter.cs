/*
 * Converts SyncIssueDisplayFieldTemplateDTO to and from a MessagePack map of four string
 * properties, each keyed by property name. Serialize writes a null value as nil. Otherwise it
 * writes a four-entry header and then, for each property, a raw prebuilt key followed by the value
 * from the resolver's string formatter. Deserialize accepts the keys in any order. It dispatches
 * on key length, verifies the exact bytes and fills a new instance, skipping the values of keys it
 * does not know. The template display formatter uses this formatter for each of its four
 * header-field properties.
 */
using System;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncIssueDisplayFieldTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>
    {
	        /// <summary>
	        /// Each stored key carries its encoded header in front, so Serialize can write it
	        /// verbatim and Deserialize slices that header off before comparing.
	        /// </summary>
	        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[]{162, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_IssueDisplayTemplateId() { return new byte[]{182, 73, 115, 115, 117, 101, 68, 105, 115, 112, 108, 97, 121, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_FieldType() { return new byte[]{169, 70, 105, 101, 108, 100, 84, 121, 112, 101}; }
	        static ReadOnlySpan<byte> GetSpan_Attributes() { return new byte[]{170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115}; }

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must stay in step with the four key/value pairs that follow, or
            // readers would misalign on the next map entry.
            writer.WriteMapHeader(4);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_IssueDisplayTemplateId());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.IssueDisplayTemplateId, options);
            writer.WriteRaw(GetSpan_FieldType());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.FieldType, options);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Attributes, options);
        }

        public global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this map toward the nesting limit set in the security options; the
            // later Depth decrement undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO();
            

            for (int i = 0; i < length; i++)
            {
                // Every key in this map has a different length, so the length switch alone selects
                // the only candidate, and a byte comparison then confirms it.
                var span = Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (span.Length)
                {
                    case 2:
                        // The two-byte key is compared as a single integer from
                        // AutomataKeyGen.GetKey; a different key of the same length goes to
                        // default.
                        if(Internal.AutomataKeyGen.GetKey(ref span) != 25673UL) goto default;
                        result.Id = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 22:
                        // Slicing past the one header byte leaves exactly the key bytes, for
                        // example 22 bytes here to match the 22-byte input span.
                        if(!span.SequenceEqual(GetSpan_IssueDisplayTemplateId().Slice(1))) goto default;
                        result.IssueDisplayTemplateId = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 9:
                        if(!span.SequenceEqual(GetSpan_FieldType().Slice(1))) goto default;
                        result.FieldType = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if(!span.SequenceEqual(GetSpan_Attributes().Slice(1))) goto default;
                        result.Attributes = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    default:
                        // The value of an unknown or mismatched key is consumed whole, so extra
                        // fields from a newer writer do not break reading.
                        reader.Skip();
                        continue;
                }
            }

            // Restores the depth raised by DepthStep before returning the filled instance.
            reader.Depth--;
            return result;
        }
    }
}
