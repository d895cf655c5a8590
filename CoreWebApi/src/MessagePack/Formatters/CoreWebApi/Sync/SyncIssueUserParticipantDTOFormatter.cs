/*
 * Converts SyncIssueUserParticipantDTO objects to and from a MessagePack map keyed by
 * property-name strings. Serialize emits eight pairs in a fixed order. Each pair is a stored key
 * copied by WriteRaw, then the value written by the formatter that the options' resolver returns
 * for the property type. Deserialize reads pairs in any order, matches each key by byte length and
 * then by content, and assigns the property on a new instance. Unknown keys have their values
 * skipped, and properties absent from the input keep their constructor defaults.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;

    public sealed class SyncIssueUserParticipantDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueUserParticipantDTO>
    {
        /// <summary>
        /// Every GetSpan_ helper returns one key in its written form, with one leading byte before
        /// the text. WriteRaw emits it as is, and the read side compares with Slice(1), which
        /// removes that byte.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IssueId() { return new byte[8] { 167, 73, 115, 115, 117, 101, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_UserId() { return new byte[7] { 166, 85, 115, 101, 114, 73, 100 }; }

        /// <summary>
        /// Null is written as a nil token, and Deserialize maps nil back to null.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueUserParticipantDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Exactly eight pairs follow, so this count and the writes below must change together.
            // A mismatch shifts every later token a reader takes as a key or value.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            // The resolver supplies the string and DateTime formatters, so the encoding of each
            // value depends on the options in use.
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
            writer.WriteRaw(GetSpan_UserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
        }

        public global::CoreWebApi.Sync.SyncIssueUserParticipantDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's depth and throws when the options' security limit is
            // exceeded. The decrement at the end lowers it again.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The next token must be a map header. Its count is the number of key and value pairs
            // the loop reads, and a repeated key overwrites the value set earlier.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueUserParticipantDTO();

            for (int i = 0; i < length; i++)
            {
                // The key is returned without its leading byte, so its length picks the case. For
                // example, GetSpan_ReceivedDate holds 13 bytes, and Slice(1) leaves 12, the length
                // that case 12 compares.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Both unknown lengths and mismatched contents arrive here. Skip consumes the
                    // whole value, including any nested structure, so the loop's next read lands
                    // on a key.
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey turns up to eight bytes into one integer and moves the span past
                        // them. Keys of eight bytes or fewer therefore need a single comparison.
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
                        // Both 15-byte keys pass through the same check on their first eight
                        // bytes. The second GetKey reads the remaining seven bytes, and that value
                        // selects CreatedByTeamId or CreatedByUserId.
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
                        // UserId is six bytes long, so one read checks the whole key before its
                        // string value is read.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266614641493UL) { goto FAIL; }

                        ____result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Balances the DepthStep call, so any formatter that continues with this reader sees
            // the original depth.
            reader.Depth--;
            return ____result;
        }
    }
}
