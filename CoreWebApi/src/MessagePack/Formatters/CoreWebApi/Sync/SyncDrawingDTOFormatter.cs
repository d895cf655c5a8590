/*
 * Converts a SyncDrawingDTO to and from a MessagePack map keyed by property-name strings.
 * Serialize writes twelve key/value pairs, each key from a prebuilt byte span. Strings and dates
 * go through the options' resolver, while the two ints and the boolean are written directly.
 * Deserialize walks the entry count given by the data and narrows each key by its byte length. It
 * then confirms the key with packed numbers or a byte comparison before setting the property.
 * Unknown keys have their value skipped, and the reader depth is stepped up before the map and
 * back down after it.
 */
using global::MessagePack;
using global::System;
using global::System.Buffers;
using global::MessagePack.Internal;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Keeps no instance state: all work uses the writer or reader and options passed in, together
    /// with the static key spans.
    /// </summary>
    public sealed class SyncDrawingDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDrawingDTO>
    {
        /// <summary>
        /// Every GetSpan_ method yields a whole key ready for WriteRaw: one header byte and then
        /// the key characters. Deserialize strips that first byte with Slice(1) when it compares
        /// key text.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3]{162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[6]{165, 84, 105, 116, 108, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_IsDefault() { return new byte[10]{169, 73, 115, 68, 101, 102, 97, 117, 108, 116}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Sort() { return new byte[5]{164, 83, 111, 114, 116}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingSetId() { return new byte[13]{172, 68, 114, 97, 119, 105, 110, 103, 83, 101, 116, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingSetSort() { return new byte[15]{174, 68, 114, 97, 119, 105, 110, 103, 83, 101, 116, 83, 111, 114, 116}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingImageResourceId() { return new byte[23]{182, 68, 114, 97, 119, 105, 110, 103, 73, 109, 97, 103, 101, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
        
        /// <summary>
        /// Writes nil for a null value so that Deserialize can return null; otherwise it writes a
        /// map whose header count must stay equal to the twelve pairs that follow.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncDrawingDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
        IFormatterResolver formatterResolver = options.Resolver;
            
            // The twelve here must equal the pairs written below; a new property needs this count
            // raised, a pair added and a matching key case in Deserialize.
            writer.WriteMapHeader(12);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_IsDefault());
            // The boolean and the two int sort values are written with the writer itself rather
            // than a resolver formatter; this matches ReadBoolean and ReadInt32 in Deserialize.
            writer.Write(value.IsDefault);
            writer.WriteRaw(GetSpan_Sort());
            // writer.Write for an int picks the shortest integer encoding, so a sort value of 5
            // takes a single byte, while larger or negative values take more.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_DrawingSetId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DrawingSetId, options);
            writer.WriteRaw(GetSpan_DrawingSetSort());
            writer.Write(value.DrawingSetSort);
            writer.WriteRaw(GetSpan_DrawingImageResourceId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DrawingImageResourceId, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// Returns null for nil; otherwise fills a fresh object from whichever keys the map holds,
        /// and properties without a key keep their constructor values.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDrawingDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Nil is handled before the depth step, so null values never count toward nesting
            // depth.
            if (reader.TryReadNil())
            {
                return null;
            }

        // Raises reader.Depth and fails past the configured maximum; it is paired with the Depth--
        // near the end of the method.
        options.Security.DepthStep(ref reader);
        IFormatterResolver formatterResolver = options.Resolver;
            // The entry count is read from the data rather than assumed to be twelve, so partial
            // maps and maps with extra keys are both accepted.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncDrawingDTO();

            for (int i = 0; i < length; i++)
            {
                // Reads the key as raw UTF-8 bytes; every comparison below is an exact byte match.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    // Unknown lengths and failed matches both land here. Skipping the value keeps
                    // the reader aligned so that the next loop pass starts on a key.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // One GetKey call packs the whole 2-byte key into a number, because up to
                        // eight bytes fit in one call.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Keys of 4 or 5 bytes also fit in one packed number, so the Sort and
                        // Title checks each need only one comparison.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1953656659ul) { goto FAIL; }

                        // ReadInt32 reads back the integer written by writer.Write above, whatever
                        // size of encoding was used.
                        ____result.Sort = reader.ReadInt32();
                        continue;
                    case 5:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364ul) { goto FAIL; }

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 9:
                        // A length of 9 has a single candidate, so the key is compared byte for
                        // byte with the stored span after its header byte is sliced off.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsDefault().Slice(1))) { goto FAIL; }

                        ____result.IsDefault = reader.ReadBoolean();
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        // Two properties have 12-byte keys. The first GetKey takes eight bytes and
                        // picks the candidate, and the second takes the last four, so a key must
                        // match in full, not just in its first eight bytes.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 6009893627002712644ul:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1682535525ul) { goto FAIL; }

                                ____result.DrawingSetId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 7234318571485226322ul:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1702125892ul) { goto FAIL; }

                                ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 14:
                        // Only DrawingSetSort has a 14-byte key, so one byte comparison is enough.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DrawingSetSort().Slice(1))) { goto FAIL; }

                        ____result.DrawingSetSort = reader.ReadInt32();
                        continue;
                    case 15:
                        // For a 15-byte key, the first eight bytes are the same for both CreatedBy
                        // properties and are checked once; the remaining seven bytes, packed by
                        // the next GetKey, pick user or team.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427ul) { goto FAIL; }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 28228253348222329ul:
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228231805359225ul:
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 22:
                        // The 22-byte key is the longest here and has one candidate, so it is
                        // matched with a direct byte comparison rather than three packed numbers.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DrawingImageResourceId().Slice(1))) { goto FAIL; }

                        ____result.DrawingImageResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Restores the depth raised by DepthStep once all entries have been consumed.
            reader.Depth--;
            return ____result;
        }
    }

}
