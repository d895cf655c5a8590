/*
 * Converts SyncFormSubscriberDTO objects to and from MessagePack maps keyed by property name,
 * covering eight string and date properties. Serialize writes every pair in a set order from
 * pre-encoded key spans, passing values to the resolver's string and DateTime formatters.
 * Deserialize reads pairs in any order, sorts each key by length, confirms it by its bytes and
 * skips what it does not recognize. The key handling follows SyncFormStatusHistoryDTOFormatter,
 * which shares seven of these keys, including the two-step match for the CreatedBy keys.
 */
using CoreWebApi.Sync;
using MessagePack;
using System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System.Buffers;


    /// <summary>
    /// Null maps to nil on write and nil maps back to null on read. Missing keys leave properties
    /// at their constructor values.
    /// </summary>
    public sealed class SyncFormSubscriberDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormSubscriberDTO>
    {
        private static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };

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

        /// <summary>
        /// The UserId and FormId spans are the same length, so Deserialize tells them apart under
        /// one case by their folded keys.
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[7] { 166, 85, 115, 101, 114, 73, 100 };

        private static System.ReadOnlySpan<byte> GetSpan_FormId() => new byte[7] { 166, 70, 111, 114, 109, 73, 100 };

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormSubscriberDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Eight pairs follow, and this count and the pairs written must change together.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // Dates go through the options' resolver, so their encoding follows its DateTime
            // formatter on both sides.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_UserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
            writer.WriteRaw(GetSpan_FormId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
        }

        public global::CoreWebApi.Sync.SyncFormSubscriberDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Nil yields null before any depth change.
            if (reader.TryReadNil())
            {
                return null;
            }

            // The depth is raised here and lowered before returning, which enforces the options'
            // nesting limit.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // Exactly this many pairs are read, in any order.
            int num = reader.ReadMapHeader();
            global::CoreWebApi.Sync.SyncFormSubscriberDTO result = new global::CoreWebApi.Sync.SyncFormSubscriberDTO();
            for (int i = 0; i < num; i++)
            {
                // The key is read without its header, matching the Slice(1) comparisons below.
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
                    // CreatedDate is checked byte for byte. Its 12-byte span minus the header
                    // gives the 11 bytes this case expects.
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
                    // ReceivedDate is the only 12-byte key here, so a direct byte comparison is
                    // enough. In SyncFormStatusHistoryDTOFormatter, it shares that length with
                    // FormStatusId.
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
                            // Both CreatedBy keys share this first chunk, so a mismatch skips the
                            // value at once.
                            if (MessagePack.Internal.AutomataKeyGen.GetKey(ref span) != 4784060254698959427uL)
                            {
                                reader.Skip();
                                break;
                            }

                            // The second chunk holds the differing tail and picks the user or team
                            // property.
                            ulong key = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key != 28228231805359225uL)
                            {
                                if (key != 28228253348222329uL)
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
                    case 6:
                        {
                            // UserId and FormId both have 6-byte names, and one folded key tells
                            // them apart.
                            ulong key2 = MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                            if (key2 != 110266531606342u)
                            {
                                if (key2 != 110266614641493u)
                                {
                                    // Any other 6-byte name has its value skipped so the next pair
                                    // stays aligned.
                                    reader.Skip();
                                }
                                else
                                {
                                    result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                }
                            }
                            else
                            {
                                result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            }

                            break;
                        }
                    // Keys of unlisted lengths are skipped, so extra fields in the input are
                    // ignored.
                    default:
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            // If a key repeats, the last value read is the one kept.
            return result;
        }
    }
}
