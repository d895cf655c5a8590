/*
 * Converts SyncFormPageTemplateDTO objects to and from a MessagePack map keyed by property name.
 * For a non-null DTO, Serialize writes eleven pairs in a fixed order. Five ints go straight to the
 * writer, and three DateTime values and three strings are routed through the resolver's
 * formatters. Deserialize reads however many pairs the map header announces and recognises each
 * key first by byte length, then by packed-integer or span comparisons. It assigns the matching
 * property and skips the values of keys it does not know.
 */
#pragma warning disable CS1591
#pragma warning disable SA1129
#pragma warning disable SA1204
#pragma warning disable SA1311
#pragma warning disable SA1312
#pragma warning disable SA1403
#pragma warning disable SX1101
#pragma warning disable SX1309

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// Stateless: every method works only from its arguments and the static key spans, whose
    /// leading header byte Serialize writes and Deserialize slices away.
    /// </summary>
    public sealed class SyncFormPageTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormPageTemplateDTO>
    {
        static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_FormTemplateId() => new byte[15] { 174, 70, 111, 114, 109, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_Height() => new byte[7] { 166, 72, 101, 105, 103, 104, 116 };
        static global::System.ReadOnlySpan<byte> GetSpan_Width() => new byte[6] { 165, 87, 105, 100, 116, 104 };
        static global::System.ReadOnlySpan<byte> GetSpan_PaperHeight() => new byte[12] { 171, 80, 97, 112, 101, 114, 72, 101, 105, 103, 104, 116 };
        static global::System.ReadOnlySpan<byte> GetSpan_PaperWidth() => new byte[11] { 170, 80, 97, 112, 101, 114, 87, 105, 100, 116, 104 };
        static global::System.ReadOnlySpan<byte> GetSpan_Page() => new byte[5] { 164, 80, 97, 103, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        /// <summary>
        /// The longest key: one header byte plus thirty-one key bytes, which is why Deserialize
        /// matches it under case 31.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_FormPageTemplateImageResourceId() => new byte[32] { 191, 70, 111, 114, 109, 80, 97, 103, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 109, 97, 103, 101, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100 };

        /// <summary>
        /// Null becomes nil. Anything else becomes an eleven-entry map, with keys copied raw from
        /// the spans and each value following its key.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormPageTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Must equal the number of key/value pairs written below; a mismatch would make a
            // reader take too few or too many entries.
            writer.WriteMapHeader(11);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateId, options);
            writer.WriteRaw(GetSpan_Height());
            // Height, Width, PaperHeight, PaperWidth and Page are ints written directly, each in
            // the smallest integer form its value allows.
            writer.Write(value.Height);
            writer.WriteRaw(GetSpan_Width());
            writer.Write(value.Width);
            writer.WriteRaw(GetSpan_PaperHeight());
            writer.Write(value.PaperHeight);
            writer.WriteRaw(GetSpan_PaperWidth());
            writer.Write(value.PaperWidth);
            writer.WriteRaw(GetSpan_Page());
            writer.Write(value.Page);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            // Written last, but readers match keys by content, so position in the map carries no
            // meaning.
            writer.WriteRaw(GetSpan_FormPageTemplateImageResourceId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormPageTemplateImageResourceId, options);
        }

        /// <summary>
        /// Accepts maps with keys in any order, missing or repeated. Absent keys leave the
        /// constructor's defaults in place, and a repeated key keeps its last value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncFormPageTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts this map toward the security options' nesting limit. The decrement just
            // before returning undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncFormPageTemplateDTO();

            // Each iteration consumes exactly one key and one value. The value is taken either by
            // a property assignment followed by continue, or by the Skip after the switch.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                // Switching on key length first means each case compares only against keys of that
                // size. Lengths with no case at all go straight to Skip.
                switch (keyLength)
                {
                    case 2:
                    {
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673ul)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 14:
                    {
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FormTemplateId().Slice(1)))
                        {
                            ____result.FormTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 6:
                    {
                        // A six-byte key fits in a single GetKey call, so one packed comparison
                        // identifies Height.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 127991760381256ul)
                        {
                            ____result.Height = reader.ReadInt32();
                            continue;
                        }

                        break;
                    }

                    case 5:
                    {
                        // Width is the only five-byte key in this map.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 448629336407ul)
                        {
                            ____result.Width = reader.ReadInt32();
                            continue;
                        }

                        break;
                    }

                    case 11:
                    {
                        // CreatedDate and PaperHeight both have eleven bytes. The first eight,
                        // packed by GetKey, decide which one it might be, and the remaining three,
                        // packed by a second call, must also match.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 4928175442774815299ul)
                        {
                            // Reads only the three bytes the earlier GetKey left in the span.
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6648929ul)
                            {
                                ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        // If the first eight bytes match PaperHeight but the last three do not,
                        // the condition fails and the key is skipped as unknown.
                        if (key == 7594556002795544912ul && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7628903ul)
                        {
                            ____result.PaperHeight = reader.ReadInt32();
                            continue;
                        }

                        break;
                    }

                    case 10:
                    {
                        // SyncedDate and PaperWidth share the ten-byte length and are split the
                        // same way: eight bytes, then two.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 7008837306717993299ul)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25972ul)
                            {
                                ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        if (key == 7235410425187164496ul && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 26740ul)
                        {
                            ____result.PaperWidth = reader.ReadInt32();
                            continue;
                        }

                        break;
                    }

                    case 4:
                    {
                        // Page is the only four-byte key here, so one packed comparison suffices.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701273936ul)
                        {
                            ____result.Page = reader.ReadInt32();
                            continue;
                        }

                        break;
                    }

                    case 12:
                    {
                        // ReceivedDate is matched by comparing the full key against the stored
                        // span with its header byte sliced off.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 31:
                    {
                        // At thirty-one bytes, this key is compared in one SequenceEqual call
                        // against the stored span after its header byte.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FormPageTemplateImageResourceId().Slice(1)))
                        {
                            ____result.FormPageTemplateImageResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }
                }

                // Handles every key that matched no property, including partial matches, by
                // skipping its value so the reader stays aligned on the next key.
                reader.Skip();
            }

            // Restores the depth raised by DepthStep before handing the result back.
            reader.Depth--;
            return ____result;
        }
    }
}
