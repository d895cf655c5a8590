/*
 * Converts SyncFormProfileDTO objects to and from a MessagePack map keyed by property name.
 * Serialize writes a nil for a null DTO and otherwise nine pairs, with keys copied from
 * precomputed spans. The three DateTime values and six strings all go through formatters from the
 * options' resolver. Deserialize walks the map and groups keys by byte length. It tells
 * same-length keys apart with packed integer comparisons in eight-byte steps or with whole-span
 * comparisons, and skips values whose keys match nothing.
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
    /// Has no fields; both methods depend only on their arguments and the static key spans. The two
    /// methods must agree on key spelling for a round trip to restore every property.
    /// </summary>
    public sealed class SyncFormProfileDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormProfileDTO>
    {
        static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_FormTemplateCode() => new byte[17] { 176, 70, 111, 114, 109, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_ProcessProfileId() => new byte[17] { 176, 80, 114, 111, 99, 101, 115, 115, 80, 114, 111, 102, 105, 108, 101, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[6] { 165, 84, 105, 116, 108, 101 };
        /// <summary>
        /// CreatedByUserId and CreatedByTeamId both have fifteen key bytes and differ only after
        /// the first eight, which shapes how Deserialize tests them in case 15.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };

        /// <summary>
        /// Every property of this DTO is written through a resolver formatter; nothing here is
        /// written directly with writer.Write.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormProfileDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Nine entries follow, and this number has to change whenever a written pair is added
            // or removed.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateCode, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_ProcessProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessProfileId, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            // Each string is written by the resolver's string formatter, so a null string property
            // becomes a nil value inside the map rather than ending it.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise it fills a new DTO from whichever recognised keys are
        /// present, in any order. Absent properties stay at their constructor defaults, and a
        /// repeated key overwrites the earlier value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncFormProfileDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises reader.Depth under the security options' limit; the decrement before return
            // lowers it again.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncFormProfileDTO();

            for (int i = 0; i < length; i++)
            {
                // Reads the key as a UTF-8 byte span with no string allocation; its Length drives
                // the switch.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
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

                    case 16:
                    {
                        // ProcessProfileId and FormTemplateCode are both sixteen bytes, so each is
                        // tested as two packed eight-byte halves. This first GetKey takes bytes
                        // one to eight and advances the span.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 5797104024653099600ul)
                        {
                            // The second call packs bytes nine to sixteen, the rest of the key.
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7226418593391865714ul)
                            {
                                ____result.ProcessProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        // The && calls GetKey a second time only when the first half matched.
                        if (key == 8101242717997264710ul && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7306086830757405036ul)
                        {
                            ____result.FormTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 11:
                    {
                        // Each date key has a length no other key here has, so one span comparison
                        // against the stored key minus its header byte decides the match.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 12:
                    {
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 10:
                    {
                        // SyncedDate is the only ten-byte key in this map, so it is compared as a
                        // whole span rather than in packed pieces.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 5:
                    {
                        // The five-byte Title key fits in one packed value.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435611265364ul)
                        {
                            ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 15:
                    {
                        // Both fifteen-byte keys begin with the same eight bytes, so one shared
                        // test rejects any other fifteen-byte key before the second stage.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427ul)
                        {
                            break;
                        }

                        // The remaining seven bytes, packed into one value, choose between the
                        // team and user properties.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 28228231805359225ul)
                        {
                            ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        if (key == 28228253348222329ul)
                        {
                            ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }
                }

                // Skips the value of any unrecognised key so the loop lands on the next key;
                // without it, the value bytes would be read as a key.
                reader.Skip();
            }

            // Pairs with DepthStep so the caller sees the depth it had before this map was read.
            reader.Depth--;
            return ____result;
        }
    }
}
