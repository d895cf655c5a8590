/*
 * Reads and writes SyncProcessProfileTagDTO as a six-entry MessagePack map keyed by property
 * names. Serialize writes the pairs in a fixed order, using prebuilt key spans and the resolver's
 * string and DateTime formatters. Deserialize finds each incoming key by length and content and
 * fills the matching property of a new instance. It skips values under keys it does not know, so
 * older or newer senders with different key sets still parse.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

using MessagePack;
using System;
using CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System.Buffers;

    /// <summary>
    /// Stateless; the class has no fields.
    /// </summary>
    public sealed class SyncProcessProfileTagDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessProfileTagDTO>
    {
        #region GetSpan_XX

        /// <summary>
        /// Complete encoded keys for WriteRaw. Deserialize compares its input against these spans
        /// minus their first byte, which is not key text.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_Title() { return new byte[6] { 165, 84, 105, 116, 108, 101 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ProcessProfileId() { return new byte[17] { 176, 80, 114, 111, 99, 101, 115, 115, 80, 114, 111, 102, 105, 108, 101, 73, 100 }; }

        #endregion

        /// <summary>
        /// Writes nil for a null object; otherwise writes six pairs.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessProfileTagDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Must equal the six key/value pairs written below; a mismatch leaves a reader
            // misaligned for the rest of the stream.
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_ProcessProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessProfileId, options);
        }

        /// <summary>
        /// Returns null on nil. Otherwise any property whose key is absent from the input keeps the
        /// value the parameterless constructor gave it.
        /// </summary>
        public global::CoreWebApi.Sync.SyncProcessProfileTagDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts this object against the configured maximum nesting depth; the Depth-- at the
            // end restores the reader's depth.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // Uses the entry count found in the data, so extra, missing or repeated keys are
            // tolerated, and a repeated key's last value wins.
            var length = reader.ReadMapHeader();
            var ______result = new global::CoreWebApi.Sync.SyncProcessProfileTagDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // The key length picks the candidate. Lengths 2 and 5 are matched by a single
                // packed integer from GetKey, and longer keys by SequenceEqual.
                switch (stringKey.Length)
                {
                    case 2:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 25673: /* Id */
                                ______result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 5:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 435611265364: /* Title */
                                ______result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 10:
                        if (stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1)))
                        {
                            ______result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
                        if (stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            ______result.CreatedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        if (stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            ______result.ReceivedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 16:
                        // The ProcessProfileId span is 17 bytes; dropping its first byte leaves
                        // the 16 compared here.
                        if (stringKey.SequenceEqual(GetSpan_ProcessProfileId().Slice(1)))
                        {
                            ______result.ProcessProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Discards the value of a key that matched nothing, so the next iteration starts
                // on a key.
                reader.Skip();
            }

            reader.Depth--;
            return ______result;
        }
    }
}
