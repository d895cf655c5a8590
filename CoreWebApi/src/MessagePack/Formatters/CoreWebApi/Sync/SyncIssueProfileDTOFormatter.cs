/*
 * Converts SyncIssueProfileDTO objects to and from a MessagePack map whose keys are the property
 * names. Serialize writes an 11-entry map in a fixed order. Each key is raw bytes from a GetSpan_
 * helper, and each value goes through the resolver's formatter, except Current, which is written
 * as a plain boolean. Deserialize accepts a map with any number of entries. It matches each key by
 * byte length and then by a packed-integer or byte comparison, and it skips values under
 * unrecognised keys. Properties whose keys are absent keep the values the parameterless
 * constructor gave them.
 */
using MessagePack;
using System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// The formatter holds no fields, so an instance carries nothing from one call to the next.
    /// </summary>
    public sealed class SyncIssueProfileDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueProfileDTO>
    {
        // S0, Id
        static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };

        // S1, Title
        static System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101 };

        // S2, IssueTemplateCode
        static System.ReadOnlySpan<byte> GetSpan_IssueTemplateCode() => new byte[] { 177, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101 };

        // S3, Code
        static System.ReadOnlySpan<byte> GetSpan_Code() => new byte[] { 164, 67, 111, 100, 101 };

        // S4, Digits
        static System.ReadOnlySpan<byte> GetSpan_Digits() => new byte[] { 166, 68, 105, 103, 105, 116, 115 };

        // S5, CreatedDate
        static System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };

        // S6, ReceivedDate
        static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };

        // S7, SyncedDate
        static System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        // S8, Current
        static System.ReadOnlySpan<byte> GetSpan_Current() => new byte[] { 167, 67, 117, 114, 114, 101, 110, 116 };

        // S9, CreatedByUserId
        static System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };

        // S10, CreatedByTeamId
        static System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };

        /// <summary>
        /// A null value becomes one nil token. Any other value becomes a map of exactly 11 pairs,
        /// always in the order below.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueProfileDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // This count must match the pairs written below, so adding or removing a property
            // means changing both.
            writer.WriteMapHeader(11);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_IssueTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateCode, options);
            writer.WriteRaw(GetSpan_Code());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
            writer.WriteRaw(GetSpan_Digits());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Digits, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Current());
            // Current is written directly as a boolean and read back with ReadBoolean.
            writer.Write(value.Current);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise it fills a new SyncIssueProfileDTO from whichever keys
        /// are present: a repeated key keeps the last value read, and an unmatched key has its
        /// value skipped.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueProfileDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the nesting depth and throws past the configured limit. The Depth--
            // before the return restores it.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // The loop follows the incoming entry count, not the 11 that Serialize writes.
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueProfileDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Keys are grouped by byte length. An unused length goes to default, where Skip
                // consumes the value and keeps the reader on the next key.
                switch (stringKey.Length)
                {
                    default:
                        reader.Skip();
                        continue;

                    case 2:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 5:
                        // The whole 5-byte key fits in one GetKey value, so a single numeric
                        // comparison checks it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 17:
                        // Lengths held by one longer key are verified byte for byte against the
                        // stored span without its header.
                        if (!stringKey.SequenceEqual(GetSpan_IssueTemplateCode().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.IssueTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 4:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != (ulong)1701080899)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 126943821785412UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Digits = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 11:
                        if (!stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;

                    case 12:
                        if (!stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;

                    case 10:
                        if (!stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;

                    case 7:
                        // The 7-byte key is also packed by one GetKey call and compared as a
                        // number.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != (ulong)32772479289292099)
                        {
                            reader.Skip();
                            continue;
                        }

                        // ReadBoolean throws if the token is not a boolean.
                        result.Current = reader.ReadBoolean();
                        continue;

                    case 15:
                        // The two 15-byte keys share their first 8 bytes, so this GetKey must
                        // match that common prefix first. The second GetKey reads the remaining 7
                        // bytes and chooses between CreatedByUserId and CreatedByTeamId. A key
                        // with the right prefix but another tail reaches the inner default and is
                        // skipped.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default:
                                reader.Skip();
                                continue;

                            case 28228253348222329UL:
                                result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;

                            case 28228231805359225UL:
                                result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }
                }
            }

            // Undoes the DepthStep above once every entry has been read or skipped.
            reader.Depth--;
            return result;
        }
    }

}
