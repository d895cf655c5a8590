/*
 * Converts SyncIssueProfileTagDTO objects to and from a MessagePack map keyed by property names.
 * Serialize writes six pairs in a fixed order, with keys taken as raw bytes from the GetSpan_
 * helpers. Deserialize reads any number of pairs and matches each key by length and then by a
 * packed-integer or byte comparison. It skips values under unknown keys and leaves absent
 * properties at their constructor values.
 */
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// The formatter holds no fields, so no state passes between calls.
    /// </summary>
    public sealed class SyncIssueProfileTagDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueProfileTagDTO>
    {
        // S0, Id
        static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };

        // S1, Title
        static System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101 };

        // S2, CreatedDate
        static System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };

        // S3, ReceivedDate
        static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };

        // S4, SyncedDate
        static System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        // S5, IssueProfileId
        static System.ReadOnlySpan<byte> GetSpan_IssueProfileId() => new byte[] { 174, 73, 115, 115, 117, 101, 80, 114, 111, 102, 105, 108, 101, 73, 100 };

        /// <summary>
        /// A null value becomes nil. Any other value becomes a map of exactly six pairs, and that
        /// count must match the pairs written.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueProfileTagDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Changing the properties written below means changing this count too.
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_IssueProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueProfileId, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise it fills a new SyncIssueProfileTagDTO; a repeated key
        /// keeps its last value, and unmatched keys are skipped.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueProfileTagDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep guards the nesting limit from options.Security; the Depth-- at the end
            // restores the depth.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueProfileTagDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Every key length here belongs to exactly one property, so each case needs only
                // one check. Other lengths skip their value to keep the reader aligned.
                switch (stringKey.Length)
                {
                    default:
                        reader.Skip();
                        continue;

                    case 2:
                        // The short Id and Title keys are each packed into one ulong by GetKey and
                        // compared as numbers.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 11:
                        // Longer keys are compared byte for byte with the stored span minus its
                        // header byte.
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

                    case 14:
                        if (!stringKey.SequenceEqual(GetSpan_IssueProfileId().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.IssueProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Undoes the DepthStep once every entry has been consumed.
            reader.Depth--;
            return result;
        }
    }

}
