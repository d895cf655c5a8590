/*
 * Converts SyncIssueDisplayFieldIconTemplateDTO to and from a MessagePack map keyed by property
 * name. Serialize writes a five-entry map header. It then writes each property as a prebuilt raw
 * key followed by its value: four strings go through the resolver's string formatter, and Sort is
 * written as an integer. Deserialize reads the map header and, for each entry, reads the key
 * bytes, picks a branch by key length, confirms the exact key and sets the matching property on a
 * new instance. Entries may arrive in any order, unknown keys are skipped, and properties missing
 * from the input keep whatever the parameterless constructor gives them.
 */
using System;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncIssueDisplayFieldIconTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO>
    {
	        /// <summary>
	        /// Each GetSpan_ helper returns a key that is already encoded, including its leading
	        /// header, so Serialize can emit it with WriteRaw, while Deserialize compares input
	        /// against the part after the header.
	        /// </summary>
	        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[]{162, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_IssueDisplayTemplateId() { return new byte[]{182, 73, 115, 115, 117, 101, 68, 105, 115, 112, 108, 97, 121, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_FieldType() { return new byte[]{169, 70, 105, 101, 108, 100, 84, 121, 112, 101}; }
	        static ReadOnlySpan<byte> GetSpan_Attributes() { return new byte[]{170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115}; }
	        static ReadOnlySpan<byte> GetSpan_Sort() { return new byte[]{164, 83, 111, 114, 116}; }

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must equal the number of key/value pairs written below, so adding or
            // removing a property means changing both.
            writer.WriteMapHeader(5);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_IssueDisplayTemplateId());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.IssueDisplayTemplateId, options);
            writer.WriteRaw(GetSpan_FieldType());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.FieldType, options);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Attributes, options);
            writer.WriteRaw(GetSpan_Sort());
            writer.Write(value.Sort);
        }

        public global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil token yields a null DTO, which mirrors how Serialize writes a null value.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and enforces the configured maximum nesting depth; the
            // matching decrement comes just before the return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO();
            

            for (int i = 0; i < length; i++)
            {
                // Keys are read as raw UTF-8 bytes without building strings, and switching on
                // their length narrows each entry to a single candidate key here.
                var span = Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (span.Length)
                {
                    case 2:
                        // Short keys are matched as one integer produced by AutomataKeyGen.GetKey
                        // rather than byte by byte; any mismatch falls through to default.
                        if(Internal.AutomataKeyGen.GetKey(ref span) != 25673UL) goto default;
                        result.Id = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 22:
                        // Slice(1) drops the one header byte so that the remaining bytes line up
                        // with the key bytes read from the input.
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
                    case 4:
                        if(Internal.AutomataKeyGen.GetKey(ref span) != 1953656659UL) goto default;
                        result.Sort = reader.ReadInt32();
                        continue;
                    default:
                        // Skip consumes the whole value of an unrecognized key, nested content
                        // included, so the next iteration starts on the next key.
                        reader.Skip();
                        continue;
                }
            }

            reader.Depth--;
            return result;
        }
    }
}
