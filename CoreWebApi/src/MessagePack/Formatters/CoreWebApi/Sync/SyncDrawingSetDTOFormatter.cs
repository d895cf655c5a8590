/*
 * Converts a SyncDrawingSetDTO to and from a MessagePack map keyed by property-name strings.
 * Serialize writes nine key/value pairs, each made of a prebuilt key span and a value. Deserialize
 * reads the entry count from the data, narrows each key by byte length and confirms it with a
 * packed number or a byte comparison. It then sets the matching property on a new object and skips
 * the values of keys it does not recognise. Reader depth is stepped up before the map and back
 * down after it.
 */
using global::MessagePack;
using global::System;
using global::System.Buffers;
using global::MessagePack.Internal;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Has no instance fields; each call works only from its parameters and the static key spans.
    /// </summary>
    public sealed class SyncDrawingSetDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDrawingSetDTO>
    {
        /// <summary>
        /// Each GetSpan_ method holds a full key for WriteRaw: a header byte and then the key
        /// characters. Slice(1) removes the header byte when Deserialize compares key text.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3]{162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[6]{165, 84, 105, 116, 108, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Sort() { return new byte[5]{164, 83, 111, 114, 116}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_IsNavigationPlan() { return new byte[17]{176, 73, 115, 78, 97, 118, 105, 103, 97, 116, 105, 111, 110, 80, 108, 97, 110}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
        
        /// <summary>
        /// Null is written as nil and read back as null. Otherwise the header count of nine must
        /// match the pairs written, or readers would misplace the following data.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncDrawingSetDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
        IFormatterResolver formatterResolver = options.Resolver;
            
            // Adding a property means raising this nine, writing its pair and adding a length case
            // for its key in Deserialize.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Sort());
            // The int sort value and the boolean are written directly, matching ReadInt32 and
            // ReadBoolean on the read side.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_IsNavigationPlan());
            writer.Write(value.IsNavigationPlan);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// Returns null for nil; otherwise any properties absent from the map keep their
        /// constructor values, and repeated keys let the last value win.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDrawingSetDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Handling nil before the depth step means a null value adds nothing to reader depth.
            if (reader.TryReadNil())
            {
                return null;
            }

        // Fails once the configured maximum depth is exceeded; it is balanced by the Depth--
        // before the return.
        options.Security.DepthStep(ref reader);
        IFormatterResolver formatterResolver = options.Resolver;
            // The loop runs over the count in the data rather than nine, so missing or extra keys
            // do not break reading.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncDrawingSetDTO();

            for (int i = 0; i < length; i++)
            {
                // The key stays a raw byte span, and matches are exact and case-sensitive.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    // Every unmatched key ends here, and its value is skipped so that the next
                    // pass reads a key rather than leftover value data.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // Short keys of 2, 4 or 5 bytes each fit in one packed GetKey number, so a
                        // single comparison settles them.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1953656659ul) { goto FAIL; }

                        ____result.Sort = reader.ReadInt32();
                        continue;
                    case 5:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364ul) { goto FAIL; }

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    // Cases are matched by the switch value, not by position, so the unsorted
                    // order of lengths 11, 12 and 10 makes no difference.
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 16:
                        // Only one property has a 16-byte key, so the key is compared directly
                        // with its span minus the header byte.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IsNavigationPlan().Slice(1))) { goto FAIL; }

                        ____result.IsNavigationPlan = reader.ReadBoolean();
                        continue;
                    case 15:
                        // A 15-byte key splits into 8 and 7 bytes. The first eight are shared by
                        // both CreatedBy properties and are checked here, and the next seven
                        // decide between user and team.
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

                }
            }

            // Brings the depth back down after every entry has been read.
            reader.Depth--;
            return ____result;
        }
    }

}
