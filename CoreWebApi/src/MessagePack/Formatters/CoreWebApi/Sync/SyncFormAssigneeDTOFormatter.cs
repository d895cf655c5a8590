/*
 * Converts SyncFormAssigneeDTO objects to and from a MessagePack map keyed by property-name
 * strings. Serialize writes a fixed nine-entry map. Each key is emitted as a precomputed raw span,
 * and each value goes through the formatter that options.Resolver supplies for its type.
 * Deserialize accepts a map of any length and narrows each key by its byte length, then confirms
 * it by integer chunks or a byte comparison before assigning the property. Values under
 * unrecognised keys are skipped, and both methods treat nil as a null object.
 */
using MessagePack;
using System;
using System.Buffers;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncFormAssigneeDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormAssigneeDTO>
    {

        // string key spans
        private static System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] { 162, 73, 100 }; }
        /// <summary>
        /// Each key span holds a one-byte string header followed by the key's bytes, so a single
        /// WriteRaw emits a complete key. Deserialize reuses the same spans with Slice(1) to drop
        /// that header before comparing.
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_TeamId() { return new byte[] { 166, 84, 101, 97, 109, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_UserIds() { return new byte[] { 167, 85, 115, 101, 114, 73, 100, 115 }; }
        private static System.ReadOnlySpan<byte> GetSpan_FormId() { return new byte[] { 166, 70, 111, 114, 109, 73, 100 }; }

        /// <summary>
        /// Entries are written in a fixed order, but Deserialize matches by key, so it does not
        /// depend on that order.
        /// </summary>
        public void Serialize(
            ref global::MessagePack.MessagePackWriter writer,
            global::CoreWebApi.Sync.SyncFormAssigneeDTO value,
            global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null DTO becomes a single nil value, which Deserialize turns back into null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The count of 9 must equal the number of key/value pairs written below; adding or
            // removing a property means changing both this header and the writes.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            // Each value is handed to the resolver's formatter for its declared type, so how
            // strings, dates and the list are encoded, including null strings or a null list, is
            // decided there.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_TeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
            writer.WriteRaw(GetSpan_UserIds());
            formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Serialize(ref writer, value.UserIds, options);
            writer.WriteRaw(GetSpan_FormId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
        }

        /// <summary>
        /// Missing keys leave the property at whatever the parameterless constructor sets. If a key
        /// appears twice, the later value overwrites the earlier one.
        /// </summary>
        public global::CoreWebApi.Sync.SyncFormAssigneeDTO Deserialize(
            ref global::MessagePack.MessagePackReader reader,
            global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil in place of the map yields null and consumes nothing else.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and lets the options' security settings reject overly
            // nested input; the decrement before returning undoes it.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The loop runs once per key/value pair, so a map of zero entries returns a DTO with
            // all defaults.
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncFormAssigneeDTO();

            for (int i = 0; i < length; i++)
            {
                // The span holds only the key's bytes, without its string header, which is why
                // lengths and comparisons below ignore the header.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;

                // Dispatching on key length first keeps each check to the few keys of that length;
                // any length not listed falls through to Skip.
                switch (keyLength)
                {
                    case 2:
                        // GetKey consumes up to eight bytes of the span as one integer and
                        // advances past them, so a two-byte key is compared in a single step.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                        {
                            // Leaving the switch with break sends control to reader.Skip, which
                            // discards the value of a key that only matched on length.
                            break;
                        }

                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        // The value has already been read, so continue bypasses the Skip below;
                        // skipping here would also discard the next key.
                        continue;
                    case 11:
                        // Keys of 10, 11 and 12 bytes are compared whole against the stored span
                        // minus its header, not through GetKey.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            break;
                        }

                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            break;
                        }

                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            break;
                        }

                        result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // A 15-byte key is read as an 8-byte chunk followed by a 7-byte chunk.
                        // CreatedByUserId and CreatedByTeamId share the first chunk, so it is
                        // checked once here and the second chunk tells the two apart.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL)
                        {
                            break;
                        }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 28228253348222329UL:
                                result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228231805359225UL:
                                result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            default:
                                break;
                        }

                        break;
                    case 6:
                        // TeamId and FormId both have six bytes, so one GetKey call reads each key
                        // whole and the inner switch picks the property.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 110266530489684UL:
                                result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 110266531606342UL:
                                result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            default:
                                break;
                        }

                        break;
                    case 7:
                        // UserIds is the only seven-byte key, so one integer comparison confirms
                        // it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32479888936366933UL)
                        {
                            break;
                        }

                        result.UserIds = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                        continue;
                }

                // Consumes the value of an unknown key, so the next iteration starts at the
                // following key.
                reader.Skip();
            }

            // Restores the depth raised by DepthStep, so sibling values read afterwards by a
            // caller are measured from the right level.
            reader.Depth--;
            return result;
        }
    }
}
