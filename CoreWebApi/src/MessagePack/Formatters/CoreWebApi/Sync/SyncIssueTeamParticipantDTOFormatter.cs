/*
 * Converts SyncIssueTeamParticipantDTO objects to and from a MessagePack map whose keys are
 * property-name strings. Serialize writes eight pairs in a fixed order. Each pair is a pre-encoded
 * key from a GetSpan_ helper followed by the value, encoded by the formatter that the options'
 * resolver supplies for its type. Deserialize accepts the pairs in any order. It routes each key
 * first by its byte length, then by its content, and sets the matching property on a new instance.
 * Values under unrecognised keys are skipped, and properties missing from the input keep the
 * values the parameterless constructor gave them.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;

    public sealed class SyncIssueTeamParticipantDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO>
    {
        /// <summary>
        /// Each GetSpan_ helper returns one key in the exact bytes written to the stream, with one
        /// leading byte before the key text. Serialize copies it unchanged with WriteRaw, and
        /// Deserialize compares against it after Slice(1) drops that leading byte.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IssueId() { return new byte[8] { 167, 73, 115, 115, 117, 101, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_TeamId() { return new byte[7] { 166, 84, 101, 97, 109, 73, 100 }; }

        /// <summary>
        /// A null value becomes a single nil token, which Deserialize turns back into null.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header promises exactly eight pairs, one for each WriteRaw and Serialize couple
            // below. Adding or removing a property means changing this count as well, or a reader
            // will take the wrong tokens as keys and values.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            // Every value goes through the resolver's formatter for its type, so string and
            // DateTime encoding follows whatever resolver the options carry.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_IssueId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
            writer.WriteRaw(GetSpan_TeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
        }

        public global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and throws once it passes the limit in
            // the options' security settings. The decrement before the return restores the depth
            // for the caller.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The next token must be a map header. Its count drives the loop below, which reads
            // one key and one value on each pass; if a key repeats, the later value overwrites the
            // earlier one.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO();

            for (int i = 0; i < length; i++)
            {
                // The key arrives without its leading byte, so its length alone narrows the
                // candidates. For example, GetSpan_CreatedDate holds 12 bytes, and Slice(1) leaves
                // 11, which is the length routed to case 11.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Reached both for unlisted lengths and, through goto FAIL, for a known length
                    // whose bytes do not match. Skip discards the whole value, including any
                    // nested structure, so the next pass starts at the next key.
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey reads up to eight bytes of the span as one integer and advances
                        // the span past them, so a key of eight bytes or fewer is checked with a
                        // single comparison.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // A 15-byte key is matched in two reads. The first GetKey checks the eight
                        // leading bytes, which both CreatedBy keys must share to reach the inner
                        // switch. The second reads the remaining seven bytes, and their value
                        // decides which property is set.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) { goto FAIL; }
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 28228231805359225UL:
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228253348222329UL:
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 7:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228197782090569UL) { goto FAIL; }

                        ____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266530489684UL) { goto FAIL; }

                        ____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Pairs with the DepthStep call above, so nested formatters sharing this reader see
            // the correct depth afterwards.
            reader.Depth--;
            return ____result;
        }
    }
}
