/*
 * Converts SyncFormFieldTemplateDTO objects to and from a MessagePack map keyed by property name.
 * Serialize writes a fixed set of fourteen key/value pairs. Each key comes from a precomputed byte
 * span. The int and bool values go straight to the writer, and the string and DateTime values go
 * through formatters supplied by the options' resolver. Deserialize reads a map of any size and
 * narrows each key first by its byte length, then by packed-integer or span comparisons. It
 * assigns the matching property and skips the value of any key it does not recognise. The two
 * methods share only the key spans, so the order of pairs on the wire does not matter when
 * reading.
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
    /// Implements IMessagePackFormatter so a resolver can hand it out for SyncFormFieldTemplateDTO.
    /// It keeps no instance state; both methods work only from their arguments and the static key
    /// spans.
    /// </summary>
    public sealed class SyncFormFieldTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormFieldTemplateDTO>
    {
        /// <summary>
        /// Each GetSpan_ helper returns one property key already in MessagePack string form: a
        /// leading header byte followed by the key's UTF-8 bytes. Serialize copies the whole span
        /// with WriteRaw. Deserialize compares against Slice(1), the bytes after the header,
        /// because ReadStringSpan yields the key without its header.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_FormTemplateId() => new byte[15] { 174, 70, 111, 114, 109, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        static global::System.ReadOnlySpan<byte> GetSpan_Page() => new byte[5] { 164, 80, 97, 103, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_Property() => new byte[9] { 168, 80, 114, 111, 112, 101, 114, 116, 121 };
        static global::System.ReadOnlySpan<byte> GetSpan_Type() => new byte[5] { 164, 84, 121, 112, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_Mandatory() => new byte[10] { 169, 77, 97, 110, 100, 97, 116, 111, 114, 121 };
        static global::System.ReadOnlySpan<byte> GetSpan_VersionReference() => new byte[17] { 176, 86, 101, 114, 115, 105, 111, 110, 82, 101, 102, 101, 114, 101, 110, 99, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_Tags() => new byte[5] { 164, 84, 97, 103, 115 };
        static global::System.ReadOnlySpan<byte> GetSpan_Attributes() => new byte[11] { 170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115 };
        static global::System.ReadOnlySpan<byte> GetSpan_FieldBoxes() => new byte[11] { 170, 70, 105, 101, 108, 100, 66, 111, 120, 101, 115 };
        static global::System.ReadOnlySpan<byte> GetSpan_FieldType() => new byte[10] { 169, 70, 105, 101, 108, 100, 84, 121, 112, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        /// <summary>
        /// Writes a null DTO as a single nil. Otherwise it writes a map whose header count must
        /// match the pairs that follow.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormFieldTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // The resolver is fetched once and reused for every string and DateTime value below.
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The count is fixed rather than computed. Adding or removing a written pair means
            // changing this number too, or readers will take the wrong number of entries and
            // misread whatever follows the map.
            writer.WriteMapHeader(14);
            // The raw key bytes already carry their string header, so no encoding happens here.
            // Each key is followed immediately by its value to form one map entry.
            writer.WriteRaw(GetSpan_Id());
            // String values go through the resolver's formatter, and the standard string formatter
            // writes a null string as nil. GetFormatterWithVerify throws if the resolver has no
            // formatter for the type.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateId, options);
            writer.WriteRaw(GetSpan_Page());
            // Page is an int written directly in the smallest MessagePack integer form its value
            // allows; for example, a Page of 3 takes a single byte.
            writer.Write(value.Page);
            writer.WriteRaw(GetSpan_Property());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Property, options);
            writer.WriteRaw(GetSpan_Type());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
            writer.WriteRaw(GetSpan_Mandatory());
            // Mandatory is written directly as a MessagePack boolean.
            writer.Write(value.Mandatory);
            writer.WriteRaw(GetSpan_VersionReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VersionReference, options);
            writer.WriteRaw(GetSpan_Tags());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Tags, options);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Attributes, options);
            writer.WriteRaw(GetSpan_FieldBoxes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldBoxes, options);
            writer.WriteRaw(GetSpan_FieldType());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldType, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // The three DateTime values use the resolver's formatter, so their wire format is
            // whatever DateTime formatter the options select.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
        }

        /// <summary>
        /// Builds a DTO from a map and tolerates missing, extra and reordered keys. Properties
        /// whose keys never appear keep the value the parameterless constructor gives them. A key
        /// seen twice ends up holding its last value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncFormFieldTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil in place of the map yields null, matching what Serialize writes for a null
            // DTO.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and checks it against the security options' nesting
            // limit. The matching decrement at the end of the method restores the depth for the
            // caller.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The loop trusts this count, not the fourteen that Serialize writes, so maps with
            // more or fewer entries are still read.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncFormFieldTemplateDTO();

            for (int i = 0; i < length; i++)
            {
                // The key is taken as raw UTF-8 bytes without building a string. Its length
                // selects a switch case, so only keys of the same size need comparing.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                switch (keyLength)
                {
                    case 2:
                    {
                        // GetKey packs up to eight leading bytes of the span into an integer and
                        // advances the span past them. A two-byte key fits in one call, so one
                        // comparison identifies Id.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673ul)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            // continue moves to the next map entry once the value has been
                            // consumed. Reaching break instead falls through to the Skip after the
                            // switch.
                            continue;
                        }

                        break;
                    }

                    case 14:
                    {
                        // Here the whole key is compared byte by byte with the stored span after
                        // its header byte is sliced off.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_FormTemplateId().Slice(1)))
                        {
                            ____result.FormTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 4:
                    {
                        // Three properties have four-byte keys, so the packed value is computed
                        // once and tested against each candidate in turn.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 1701273936ul)
                        {
                            // ReadInt32 accepts any MessagePack integer encoding whose value fits
                            // in an int.
                            ____result.Page = reader.ReadInt32();
                            continue;
                        }

                        if (key == 1701869908ul)
                        {
                            ____result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        if (key == 1936154964ul)
                        {
                            ____result.Tags = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 8:
                    {
                        // An eight-byte key is consumed whole by one GetKey call, leaving the span
                        // empty.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8751745755891331664ul)
                        {
                            ____result.Property = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 9:
                    {
                        // A nine-byte key takes two steps. GetKey consumes the first eight bytes
                        // and leaves one, which is then checked directly through stringKey[0].
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 8104601794721966406ul)
                        {
                            // If the first eight bytes match but this last byte does not, the key
                            // is unknown, and break leads to its value being skipped.
                            if (stringKey[0] == 101)
                            {
                                ____result.FieldType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        // The second nine-byte key combines the packed test and the final-byte
                        // test in one condition.
                        if (key == 8245937404384272717ul && stringKey[0] == 121)
                        {
                            ____result.Mandatory = reader.ReadBoolean();
                            continue;
                        }

                        break;
                    }

                    case 16:
                    {
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_VersionReference().Slice(1)))
                        {
                            ____result.VersionReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    }

                    case 10:
                    {
                        // Ten-byte keys are matched in two pieces. The first GetKey takes eight
                        // bytes and the second takes the remaining two, so a key is accepted only
                        // when both packed values agree.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 7008837306717993299ul)
                        {
                            // This call reads only the two bytes left after the first call
                            // advanced the span.
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25972ul)
                            {
                                ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        if (key == 8391721685706110017ul)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 29541ul)
                            {
                                ____result.Attributes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }

                            break;
                        }

                        // Attributes and FieldBoxes are compared against the same second-stage
                        // value, so only their first eight bytes tell them apart.
                        if (key == 8678228006048983366ul)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 29541ul)
                            {
                                ____result.FieldBoxes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }

                        break;
                    }

                    case 11:
                    {
                        // CreatedDate and ReceivedDate are the only keys of their lengths here, so
                        // one span comparison per case is enough.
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
                }

                // Reached for an unrecognised key or a partial match. Skip reads past the whole
                // value, including any nested structure, so the next iteration starts at the
                // following key.
                reader.Skip();
            }

            // Balances the DepthStep call. It runs only when the loop finishes normally, after
            // every entry has been read.
            reader.Depth--;
            return ____result;
        }
    }
}
