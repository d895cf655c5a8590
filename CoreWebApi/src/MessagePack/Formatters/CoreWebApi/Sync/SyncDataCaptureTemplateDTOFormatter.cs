/*
 * Converts SyncDataCaptureTemplateDTO to and from a MessagePack map of eight string-keyed entries.
 * Serialize writes each stored key span raw, then the value through the resolver's formatter.
 * Deserialize reads keys in any order, matches them by length and then by GetKey chunks or a full
 * byte comparison, and skips the values of unknown keys.
 */
using MessagePack;
using System;
using System.Buffers;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncDataCaptureTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO>
    {
        /// <summary>
        /// Spans carry the key's header byte so they can be written raw; Deserialize compares
        /// against them from index 1 onward.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_TemplateId() { return new byte[11] { 170, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[6] { 165, 84, 105, 116, 108, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_SourceType() { return new byte[11] { 170, 83, 111, 117, 114, 99, 101, 84, 121, 112, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ExtractionConfigurations() { return new byte[25] { 184, 69, 120, 116, 114, 97, 99, 116, 105, 111, 110, 67, 111, 110, 102, 105, 103, 117, 114, 97, 116, 105, 111, 110, 115 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // The count of eight must stay equal to the number of key/value pairs written below.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_TemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TemplateId, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_SourceType());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceType, options);
            writer.WriteRaw(GetSpan_ExtractionConfigurations());
            // ExtractionConfigurations is written as a single string value, not as a nested
            // structure.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExtractionConfigurations, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
        }

        /// <summary>
        /// A nil token yields null; otherwise each map entry either sets one property or is
        /// skipped, and properties whose keys are missing keep their constructor defaults.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) return null;
            
            // Increments reader.Depth against the configured limit; the decrement before returning
            // must stay paired with it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncDataCaptureTemplateDTO();
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Skip moves past the entire value of an unmatched key, so the loop stays
                    // aligned on key positions.
                    ERROR:
                        reader.Skip();
                        break;
                    case 2:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto ERROR;
                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL) goto ERROR;
                        result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        // Three properties share the ten-byte length. The first GetKey chunk picks
                        // one, and the second call must match the remaining bytes, otherwise the
                        // value is skipped.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 8742724254429441875UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25968UL) goto ERROR;
                                result.SourceType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            case 7008837306717993299UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL) goto ERROR;
                                result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                break;
                            case 7310575213499737428UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto ERROR;
                                result.TemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) goto ERROR;
                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) goto ERROR;
                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                    // The longest key has no GetKey branch and is matched by comparing all
                    // twenty-four bytes.
                    case 24:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ExtractionConfigurations().Slice(1))) goto ERROR;
                        result.ExtractionConfigurations = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                }
            }

            // Restores the depth raised by DepthStep so later sibling values are measured from the
            // right level.
            reader.Depth--;
            return result;
        }
    }
}
