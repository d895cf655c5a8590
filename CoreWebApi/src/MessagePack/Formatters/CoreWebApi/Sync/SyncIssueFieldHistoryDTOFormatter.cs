/*
 * Converts SyncIssueFieldHistoryDTO objects to and from MessagePack maps whose keys are the
 * property names. Serialize writes nil for a null object; otherwise it writes a thirteen-entry map
 * in a fixed key order, sending strings and dates through formatters looked up from the caller's
 * resolver. Deserialize reads the map header, creates an empty DTO, and reads each key. It picks a
 * branch by the key's byte length, then checks the key's contents, and fills the matching property
 * or skips the value. The static key spans are the only state the class keeps, and Serialize
 * writes them while Deserialize checks against them.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using MessagePack;


    /// <summary>
    /// Writes one field-history entry as a thirteen-entry MessagePack map keyed by property name,
    /// and reads such a map back in any order, skipping unknown keys.
    /// </summary>
    public sealed class SyncIssueFieldHistoryDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO>
    {
        /// <summary>
        /// Each span is a pre-encoded key: a string-length header byte followed by the name.
        /// Deserialize compares names after Slice(1).
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
        /// <summary>
        /// Eight bytes in all: one header byte and seven name bytes, which is why Deserialize looks
        /// for this name under case 7.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueId() => new byte[8] { 167, 73, 115, 115, 117, 101, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueTemplateId() => new byte[16] { 175, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        /// <summary>
        /// The name part here is twenty bytes long and has no other key of that length, so
        /// Deserialize checks it with a plain byte comparison under case 20.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueFieldTemplateId() => new byte[21] { 180, 73, 115, 115, 117, 101, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        /// <summary>
        /// A single-byte MessagePack string header can hold names of up to 31 bytes. A longer name
        /// would need a multi-byte header, and the Slice(1) in Deserialize would then no longer
        /// strip the whole header.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueFieldVersionReference() => new byte[27] { 186, 73, 115, 115, 117, 101, 70, 105, 101, 108, 100, 86, 101, 114, 115, 105, 111, 110, 82, 101, 102, 101, 114, 101, 110, 99, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Value() => new byte[6] { 165, 86, 97, 108, 117, 101 };
        /// <summary>
        /// This is the longest key, at twenty-seven name bytes, and it is matched under case 27.
        /// Renaming it shifts that case as well as the header byte.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_FieldHistoryImageResourceId() => new byte[28] { 187, 70, 105, 101, 108, 100, 72, 105, 115, 116, 111, 114, 121, 73, 109, 97, 103, 101, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Meta() => new byte[5] { 164, 77, 101, 116, 97 };

        /// <summary>
        /// Every map written here has the same thirteen keys in the same order, but nothing on the
        /// reading side relies on that order.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null entry is written as nil and read back as null.
            if (value == null)
            {
                // The nil stands in for the whole object, so no map header or keys follow it.
                writer.WriteNil();
                return;
            }

            // The resolver is read once and reused. GetFormatterWithVerify throws if the resolver
            // has no formatter for the requested type, so options without string or DateTime
            // support fail partway through the map.
            var formatterResolver = options.Resolver;
            // Must equal the thirteen key/value pairs written below. If it does not, readers
            // misalign on every later value.
            writer.WriteMapHeader(13);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_IssueId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
            writer.WriteRaw(GetSpan_IssueTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateId, options);
            writer.WriteRaw(GetSpan_IssueFieldTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueFieldTemplateId, options);
            writer.WriteRaw(GetSpan_IssueFieldVersionReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueFieldVersionReference, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // All three dates use the same DateTime formatter from the resolver. Writer and reader
            // must use matching options, or the dates decode differently.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Value());
            // Value and Meta are carried as opaque strings, and their contents are not interpreted
            // here.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
            writer.WriteRaw(GetSpan_FieldHistoryImageResourceId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldHistoryImageResourceId, options);
            writer.WriteRaw(GetSpan_Meta());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Meta, options);
        }

        /// <summary>
        /// Each call builds a new DTO and shares nothing with earlier calls. If a key appears twice
        /// in the input, the later value replaces the earlier one.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // The nil check happens before DepthStep, so returning null early leaves the depth
            // counter untouched and needs no decrement.
            if (reader.TryReadNil())
            {
                return null;
            }

            // One nesting level is counted against the configured maximum depth, and it is
            // released with Depth-- after the loop.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // A map header of zero skips the loop entirely and returns a DTO with only constructor
            // defaults. If the next value is not a map, ReadMapHeader throws before any property
            // is set.
            var length = reader.ReadMapHeader();
            // Any property absent from the incoming map keeps its constructor default.
            var ____result = new global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO();

            // The loop runs once per announced entry, not once per known property. A
            // thirteen-entry map can therefore repeat one key and leave another property unset.
            for (int i = 0; i < length; i++)
            {
                // Keys are sorted by byte length first, so each case only has to tell apart names
                // of that one length.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // A key length that matches no case, for example 3 or 9, goes straight to the Skip
                // after the switch.
                switch (stringKey.Length)
                {
                    case 2:
                        // The case has already fixed the key at two bytes, so a single integer
                        // comparison checks the whole key.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 7:
                        // Keys of eight bytes or fewer are compared as one little-endian integer
                        // built by GetKey.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228197782090569)
                        {
                            ____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 15:
                        // GetKey takes the span by ref and moves it past the bytes it reads. Here
                        // the first call reads eight of the fifteen bytes, and the next call reads
                        // the remaining seven.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 4784060254698959427)
                        {
                            // The two CreatedBy keys share their first eight bytes, so only the
                            // second eight-byte part distinguishes team from user.
                            var stringKey_1 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                            if (stringKey_1 == 28228231805359225)
                            {
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                            else if (stringKey_1 == 28228253348222329)
                            {
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }
                        else if (key == 7882799517520851785)
                        {
                            // IssueTemplateId is also fifteen bytes long, but its first eight
                            // bytes differ from the CreatedBy pair, so the first integer alone
                            // sends it to this branch.
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228197764131952)
                            {
                                ____result.IssueTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }

                        break;
                    case 20:
                        // Longer names with no neighbour of the same length are matched by a
                        // direct byte comparison against the key span, minus its header byte.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueFieldTemplateId().Slice(1)))
                        {
                            ____result.IssueFieldTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 26:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueFieldVersionReference().Slice(1)))
                        {
                            ____result.IssueFieldVersionReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
                        // The length check has already run, so SequenceEqual here compares two
                        // eleven-byte spans. Any single byte that differs sends the value to Skip.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 10:
                        // SyncedDate is matched here with a byte comparison, while
                        // SyncIssueDTOFormatter matches the same ten-byte name with two GetKey
                        // steps. Both approaches accept exactly the same key.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 5:
                        // The whole five-byte key fits inside one eight-byte read, so a single
                        // comparison decides it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435761733974)
                        {
                            ____result.Value = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 27:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FieldHistoryImageResourceId().Slice(1)))
                        {
                            ____result.FieldHistoryImageResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 4:
                        // The four-byte Meta key is likewise matched in full by one integer.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1635018061)
                        {
                            ____result.Meta = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // A value whose key matched nothing is skipped as a whole, so unknown or renamed
                // fields do not break reading the entries that follow.
                reader.Skip();
            }

            // This balances the DepthStep above, and it is reached only after all the map's
            // entries have been consumed.
            reader.Depth--;
            // Properties whose keys never appeared are returned with constructor defaults, and
            // this method raises no error for them.
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
