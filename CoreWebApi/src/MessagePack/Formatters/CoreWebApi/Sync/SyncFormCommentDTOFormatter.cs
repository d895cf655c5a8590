/*
 * Converts SyncFormCommentDTO objects to and from a MessagePack map keyed by property-name
 * strings. Serialize writes a fixed twelve-entry map, emitting each key from a precomputed raw
 * span and each value through the formatter that options.Resolver returns for its type.
 * Deserialize accepts a map of any length and assigns a property only when a key matches exactly.
 * Matching first narrows by byte length, then checks eight-byte integer chunks from
 * AutomataKeyGen.GetKey, or compares whole bytes against the stored spans. Values under unknown
 * keys are skipped, and nil maps to null in both directions.
 */
using MessagePack;
using System;
using System.Buffers;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncFormCommentDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormCommentDTO>
    {

        // string key spans
        private static System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] { 162, 73, 100 }; }
        /// <summary>
        /// Each span holds a one-byte string header followed by the key's bytes, so one WriteRaw
        /// emits a whole key. Deserialize reuses the longer spans with Slice(1), dropping the
        /// header to match the header-less key it reads.
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_Value() { return new byte[] { 165, 86, 97, 108, 117, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }
        private static System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_ReplyCreatedByUserId() { return new byte[] { 180, 82, 101, 112, 108, 121, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_ReplyCreatedByTeamId() { return new byte[] { 180, 82, 101, 112, 108, 121, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_ReplyId() { return new byte[] { 167, 82, 101, 112, 108, 121, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_FormId() { return new byte[] { 166, 70, 111, 114, 109, 73, 100 }; }
        private static System.ReadOnlySpan<byte> GetSpan_MentionUserIds() { return new byte[] { 174, 77, 101, 110, 116, 105, 111, 110, 85, 115, 101, 114, 73, 100, 115 }; }

        /// <summary>
        /// Pairs are written in a fixed order, but Deserialize matches by key, so it does not
        /// depend on that order.
        /// </summary>
        public void Serialize(
            ref global::MessagePack.MessagePackWriter writer,
            global::CoreWebApi.Sync.SyncFormCommentDTO value,
            global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null comment becomes a single nil, which Deserialize maps back to null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The count of 12 must equal the number of key/value pairs written below; adding a
            // property means updating this number and adding its key span and write.
            writer.WriteMapHeader(12);
            writer.WriteRaw(GetSpan_Id());
            // Each value goes to the resolver's formatter for its declared type, which decides how
            // null strings, a null MentionUserIds list and DateTime values are encoded.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Value());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_ReplyCreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyCreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_ReplyCreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyCreatedByTeamId, options);
            writer.WriteRaw(GetSpan_ReplyId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyId, options);
            writer.WriteRaw(GetSpan_FormId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
            writer.WriteRaw(GetSpan_MentionUserIds());
            formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Serialize(ref writer, value.MentionUserIds, options);
        }

        /// <summary>
        /// Keys not present in the map leave properties at their constructor defaults. If a key is
        /// repeated, the value read last wins.
        /// </summary>
        public global::CoreWebApi.Sync.SyncFormCommentDTO Deserialize(
            ref global::MessagePack.MessagePackReader reader,
            global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil instead of a map returns null without touching the depth counter.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and lets the security settings in the options reject
            // input nested too deeply; the decrement before return balances it.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // One loop pass per key/value pair, so an empty map yields a DTO whose properties all
            // hold defaults.
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncFormCommentDTO();

            for (int i = 0; i < length; i++)
            {
                // The key span holds only the key's bytes, not its string header, so lengths here
                // count characters of an ASCII key name.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;

                // Switching on length first limits each key to the candidates of that size;
                // unlisted lengths leave the switch and their values are skipped.
                switch (keyLength)
                {
                    case 2:
                        // GetKey reads up to eight bytes as one integer and advances the span, so
                        // keys of up to eight bytes need only one comparison.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                        {
                            // A length match with the wrong content breaks out to reader.Skip, so
                            // the value is discarded rather than assigned.
                            break;
                        }

                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        // continue skips the reader.Skip below, because the formatter has already
                        // consumed the value; skipping again would swallow the next key.
                        continue;
                    case 5:
                        // Value is the only five-byte key, checked in one integer comparison.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435761733974UL)
                        {
                            break;
                        }

                        result.Value = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        // Keys of 10, 11, 12 and 14 bytes are matched by a full byte comparison
                        // with the stored span minus its header.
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
                        // A 15-byte key is read as chunks of 8 and 7 bytes. CreatedByUserId and
                        // CreatedByTeamId share the first chunk, so it is tested once, and the
                        // second chunk chooses the property.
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
                    case 20:
                        // A 20-byte key is read as chunks of 8, 8 and 4 bytes. The first chunk is
                        // common to ReplyCreatedByUserId and ReplyCreatedByTeamId, the second
                        // selects between them, and the third confirms the last four bytes.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309979333965145426UL)
                        {
                            break;
                        }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 8310682013441291361UL:
                                // Without this final check, any 20-byte key sharing the first
                                // sixteen bytes would be accepted.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1682535013UL)
                                {
                                    // This break only leaves the inner switch; the break after it
                                    // then reaches reader.Skip.
                                    break;
                                }

                                result.ReplyCreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 7301594221933589601UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1682533729UL)
                                {
                                    break;
                                }

                                result.ReplyCreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            default:
                                break;
                        }

                        break;
                    case 7:
                        // ReplyId is the only seven-byte key in this DTO, so one comparison
                        // confirms it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228283530241362UL)
                        {
                            break;
                        }

                        result.ReplyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 6:
                        // FormId is the only six-byte key here, so a single chunk comparison
                        // identifies it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266531606342UL)
                        {
                            break;
                        }

                        result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 14:
                        // MentionUserIds is matched by comparing all fourteen bytes against its
                        // stored span.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_MentionUserIds().Slice(1)))
                        {
                            break;
                        }

                        result.MentionUserIds = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                        continue;
                }

                // Discards the value of any key that did not match, keeping the reader positioned
                // at the next key.
                reader.Skip();
            }

            // Undoes DepthStep, so the depth seen by later reads of sibling values is unaffected
            // by this object.
            reader.Depth--;
            return result;
        }
    }
}
