/*
 * Converts SyncFormStatusHistoryDTO objects to and from MessagePack maps keyed by property name,
 * covering nine string and date properties. Serialize writes all nine pairs in a set order, with
 * keys from pre-encoded spans and values passed to the resolver's string and DateTime formatters.
 * Deserialize accepts pairs in any order, narrows each key by length, then matches its bytes, and
 * skips unknown keys along with their values. The same key spans drive both writing and matching.
 */
using CoreWebApi.Sync;
using MessagePack;
using System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System.Buffers;


    /// <summary>
    /// A null object is written as nil and read back as null. Keys absent from the input leave
    /// their properties at their constructor values.
    /// </summary>
    public sealed class SyncFormStatusHistoryDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormStatusHistoryDTO>
    {
        /// <summary>
        /// Each span holds a header byte followed by the key name. Serialize writes the span whole,
        /// and Deserialize compares names against Slice(1).
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };

        private static System.ReadOnlySpan<byte> GetSpan_FormId() => new byte[7] { 166, 70, 111, 114, 109, 73, 100 };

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

        /// <summary>
        /// The CreatedByUserId and CreatedByTeamId spans have the same length and differ only in
        /// their tail, which is why Deserialize matches them in two steps under one length case.
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[16]
        {
            175, 67, 114, 101, 97, 116, 101, 100, 66, 121,
            85, 115, 101, 114, 73, 100
        };

        private static System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[16]
        {
            175, 67, 114, 101, 97, 116, 101, 100, 66, 121,
            84, 101, 97, 109, 73, 100
        };

        private static System.ReadOnlySpan<byte> GetSpan_FormStatusId() => new byte[13]
        {
            172, 70, 111, 114, 109, 83, 116, 97, 116, 117,
            115, 73, 100
        };

        private static System.ReadOnlySpan<byte> GetSpan_Note() => new byte[5] { 164, 78, 111, 116, 101 };

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormStatusHistoryDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Nine is the number of pairs written below. Adding a property means raising it, or
            // readers lose their place after this object.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
            // Dates use the options' resolver, so their encoding follows its DateTime formatter in
            // both directions.
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_FormStatusId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormStatusId, options);
            writer.WriteRaw(GetSpan_Note());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Note, options);
        }

        public global::CoreWebApi.Sync.SyncFormStatusHistoryDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Depth is raised here and lowered just before the return, which keeps nested reads
            // under the options' depth limit.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // The loop runs once per pair the map header announces, in whatever order the pairs
            // arrive.
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncFormStatusHistoryDTO result = new global::CoreWebApi.Sync.SyncFormStatusHistoryDTO();
            for (int i = 0; i < num; i++)
            {
                // The key comes back as its name bytes alone, which matches the Slice(1)
                // comparisons.
                ReadOnlySpan<byte> span = MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (span.Length)
                {
                    case 2:
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 25673)
                        {
                            result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else
                        {
                            reader.Skip();
                        }

                        break;
                    case 6:
                        // FormId is the only 6-byte key, so one folded comparison decides it.
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 110266531606342uL)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        break;
                    case 11:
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
                        {
                            // ReceivedDate and FormStatusId are both 12 bytes. The first GetKey
                            // chunk chooses between them, and the second must match the remaining
                            // bytes before the value is read. SyncFormStatusDTOFormatter has only
                            // ReceivedDate at this length and compares its bytes directly instead.
                            ulong key = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key == 7234318571485226322uL)
                            {
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 1702125892)
                                {
                                    // A 12-byte name that shares the first chunk but not the tail
                                    // still has its value skipped.
                                    reader.Skip();
                                }
                                else
                                {
                                    result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                }
                            }
                            else if (key == 8386111882807897926uL)
                            {
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 1682535285)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    result.FormStatusId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                }
                            }
                            else
                            {
                                reader.Skip();
                            }

                            break;
                        }
                    case 10:
                        if (!span.SequenceEqual(GetSpan_SyncedDate().Slice(1)))
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }

                        break;
                    case 15:
                        {
                            // Both 15-byte keys start with the same chunk, so a mismatch here
                            // rules out both and the value is skipped. The break then leaves the
                            // switch for the next pair.
                            if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 4784060254698959427uL)
                            {
                                reader.Skip();
                                break;
                            }

                            // The second chunk holds the part that differs between the two
                            // CreatedBy keys and picks the property.
                            ulong key2 = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key2 != 28228231805359225uL)
                            {
                                if (key2 != 28228253348222329uL)
                                {
                                    reader.Skip();
                                }
                                else
                                {
                                    result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                }
                            }
                            else
                            {
                                result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            }

                            break;
                        }
                    case 4:
                        // Note is the only 4-byte key.
                        if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 1702129486)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            result.Note = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }

                        break;
                    // Keys of any other length are skipped with their values, so extra fields in
                    // the input are ignored.
                    default:
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            // For a repeated key, the last value read is kept.
            return result;
        }
    }
}
