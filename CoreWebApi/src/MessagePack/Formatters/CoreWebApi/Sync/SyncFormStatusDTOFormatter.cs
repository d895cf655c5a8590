/*
 * Converts SyncFormStatusDTO objects to and from MessagePack maps keyed by property name, so a
 * reader matches fields by name rather than by position. Serialize writes a fixed 15-entry map in
 * one set order. Each key comes whole from a pre-encoded byte span. Ints and bools are written
 * directly, while strings, dates and string lists go through the resolver's formatters.
 * Deserialize accepts pairs in any order, picks the target property by key length and then by the
 * key's bytes, and skips values under keys it does not know.
 */
using CoreWebApi.Sync;
using MessagePack;
using System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System.Buffers;


    /// <summary>
    /// A null object is written as nil and nil reads back as null. A key missing from the input
    /// leaves its property at whatever the parameterless constructor sets.
    /// </summary>
    public sealed class SyncFormStatusDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormStatusDTO>
    {
        /// <summary>
        /// Each GetSpan_ method returns one key as a complete MessagePack string: a header byte
        /// followed by the name bytes. Serialize writes the span as is, and Deserialize compares
        /// the key it read against Slice(1), which is the name without its header. One span
        /// therefore serves both directions, and renaming a key means changing the whole span.
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };

        private static System.ReadOnlySpan<byte> GetSpan_Title() => new byte[6]
        {
            165, 84, 105, 116, 108, 101
        };

        private static System.ReadOnlySpan<byte> GetSpan_Sort() => new byte[5] { 164, 83, 111, 114, 116 };

        private static System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12]
        {
            171, 67, 114, 101, 97, 116, 101, 100, 68, 97,
            116, 101
        };

        private static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13]
        {
            172, 82, 101, 99, 101, 105, 118, 101, 100, 68,
            97, 116, 101
        };

        private static System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11]
        {
            170, 83, 121, 110, 99, 101, 100, 68, 97, 116,
            101
        };

        private static System.ReadOnlySpan<byte> GetSpan_FormTemplateId() => new byte[15]
        {
            174, 70, 111, 114, 109, 84, 101, 109, 112, 108,
            97, 116, 101, 73, 100
        };

        private static System.ReadOnlySpan<byte> GetSpan_IsDraft() => new byte[8] { 167, 73, 115, 68, 114, 97, 102, 116 };

        private static System.ReadOnlySpan<byte> GetSpan_IsInitial() => new byte[10] { 169, 73, 115, 73, 110, 105, 116, 105, 97, 108 };

        private static System.ReadOnlySpan<byte> GetSpan_IsTerminal() => new byte[11]
        {
            170, 73, 115, 84, 101, 114, 109, 105, 110, 97,
            108
        };

        private static System.ReadOnlySpan<byte> GetSpan_IsPassed() => new byte[9] { 168, 73, 115, 80, 97, 115, 115, 101, 100 };

        private static System.ReadOnlySpan<byte> GetSpan_Color() => new byte[6] { 165, 67, 111, 108, 111, 114 };

        private static System.ReadOnlySpan<byte> GetSpan_ConditionalEditing() => new byte[19]
        {
            178, 67, 111, 110, 100, 105, 116, 105, 111, 110,
            97, 108, 69, 100, 105, 116, 105, 110, 103
        };

        private static System.ReadOnlySpan<byte> GetSpan_EditableFormFieldTags() => new byte[22]
        {
            181, 69, 100, 105, 116, 97, 98, 108, 101, 70,
            111, 114, 109, 70, 105, 101, 108, 100, 84, 97,
            103, 115
        };

        private static System.ReadOnlySpan<byte> GetSpan_Tags() => new byte[5] { 164, 84, 97, 103, 115 };

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormStatusDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // The resolver supplies the formatters for strings, dates and string lists.
            // GetFormatterWithVerify fails, rather than returning nothing, when the resolver has
            // no formatter for a type.
            IFormatterResolver formatterResolver = options.Resolver;
            // This count must equal the number of key/value pairs written below, which is 15. If a
            // property is added without raising it, a reader would take the extra pair as the
            // start of whatever follows this object.
            writer.WriteMapHeader(15);
            // Every pair is a raw key span followed immediately by its value, with no separator.
            // The order of pairs therefore has no effect on reading.
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Sort());
            // Sort and the bool flags are written straight to the writer, which picks the compact
            // MessagePack form. Deserialize reads them back with ReadInt32 and ReadBoolean.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            // Dates go through the resolver, so their wire form follows the DateTime formatter the
            // options carry. Deserialize reads them with the same resolver.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_FormTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateId, options);
            writer.WriteRaw(GetSpan_IsDraft());
            writer.Write(value.IsDraft);
            writer.WriteRaw(GetSpan_IsInitial());
            writer.Write(value.IsInitial);
            writer.WriteRaw(GetSpan_IsTerminal());
            writer.Write(value.IsTerminal);
            writer.WriteRaw(GetSpan_IsPassed());
            writer.Write(value.IsPassed);
            writer.WriteRaw(GetSpan_Color());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Color, options);
            writer.WriteRaw(GetSpan_ConditionalEditing());
            writer.Write(value.ConditionalEditing);
            writer.WriteRaw(GetSpan_EditableFormFieldTags());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.EditableFormFieldTags, options);
            writer.WriteRaw(GetSpan_Tags());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Tags, options);
        }

        public global::CoreWebApi.Sync.SyncFormStatusDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil in place of the map yields null with no depth change, matching the nil
            // Serialize writes for a null object.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and enforces the options' depth limit
            // before nested formatters run. The reader.Depth decrement before returning undoes it,
            // so the two must stay paired.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // The loop reads exactly this many key/value pairs, so an empty map yields a default
            // object.
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncFormStatusDTO result = new global::CoreWebApi.Sync.SyncFormStatusDTO();
            for (int i = 0; i < num; i++)
            {
                // The key is read as its name bytes without the header, which is why the byte
                // comparisons below use Slice(1) on the key spans.
                ReadOnlySpan<byte> span = MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Switching on name length first leaves at most two candidates per key. For
                // example, a 5-byte name can only be Title or Color, and a length not listed falls
                // to the default skip.
                switch (span.Length)
                {
                    case 2:
                        // GetKey folds the name's bytes into a number, which is compared with the
                        // number for the only 2-byte key, Id.
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 25673)
                        {
                            result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else
                        {
                            // An unmatched key is still followed by a value. Skip consumes that
                            // value so the next iteration starts on a key.
                            reader.Skip();
                        }

                        break;
                    case 5:
                        {
                            // Title and Color share length 5, so the single folded key decides
                            // between them.
                            ulong key2 = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key2 != 435611265364u)
                            {
                                if (key2 == 491495649091u)
                                {
                                    result.Color = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                }
                                else
                                {
                                    reader.Skip();
                                }
                            }
                            else
                            {
                                result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            }

                            break;
                        }
                    case 4:
                        {
                            // Sort and Tags share length 4 and are told apart the same way.
                            ulong key = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key != 1936154964)
                            {
                                if (key == 1953656659)
                                {
                                    // ReadInt32 throws if the stored integer does not fit in an
                                    // int.
                                    result.Sort = reader.ReadInt32();
                                }
                                else
                                {
                                    reader.Skip();
                                }
                            }
                            else
                            {
                                result.Tags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            }

                            break;
                        }
                    case 11:
                        // Long names are checked byte for byte. CreatedDate's span is 12 bytes
                        // (header plus 11 name bytes), so Slice(1) gives the 11 bytes this case
                        // expects.
                        if (!span.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        break;
                    case 12:
                        if (!span.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        break;
                    case 10:
                        {
                            // SyncedDate and IsTerminal are both 10 bytes. This GetKey takes the
                            // first chunk of the name, and the second call below must also match
                            // the rest, so a name that shares only the start is skipped.
                            ulong key8 = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key8 == 7008837306717993299uL)
                            {
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 25972)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                }
                            }
                            else if (key8 == 7956010554820424521uL)
                            {
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 27745)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    result.IsTerminal = reader.ReadBoolean();
                                }
                            }
                            else
                            {
                                reader.Skip();
                            }

                            break;
                        }
                    case 14:
                        if (!span.SequenceEqual(GetSpan_FormTemplateId().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.FormTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        break;
                    case 7:
                        // IsDraft's 7 bytes fit in one GetKey call, so a single comparison settles
                        // it.
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 32763666013385545uL)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.IsDraft = reader.ReadBoolean();
                        }

                        break;
                    case 9:
                        if (!span.SequenceEqual(GetSpan_IsInitial().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.IsInitial = reader.ReadBoolean();
                        }

                        break;
                    case 8:
                        // IsPassed is the only 8-byte key and likewise needs one comparison.
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 7234315315831665481uL)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.IsPassed = reader.ReadBoolean();
                        }

                        break;
                    case 18:
                        if (!span.SequenceEqual(GetSpan_ConditionalEditing().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.ConditionalEditing = reader.ReadBoolean();
                        }

                        break;
                    case 21:
                        if (!span.SequenceEqual(GetSpan_EditableFormFieldTags().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.EditableFormFieldTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                        }

                        break;
                    // Keys of unlisted lengths are skipped with their values, so a map holding
                    // extra keys still deserializes.
                    default:
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            // A key that appears twice is assigned twice, and the later value is the one returned.
            return result;
        }
    }
}
