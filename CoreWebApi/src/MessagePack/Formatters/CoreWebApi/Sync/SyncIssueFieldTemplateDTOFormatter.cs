/*
 * Converts SyncIssueFieldTemplateDTO objects to and from a MessagePack map whose keys are the
 * property names. Serialize writes a 14-entry map in a fixed order. Each key comes as prebuilt raw
 * bytes from a GetSpan_ helper, and each value goes through the resolver's formatter or a direct
 * writer call. Deserialize accepts a map with any number of entries. It picks the target property
 * by switching on the key's byte length and then comparing the key bytes, and it skips any value
 * whose key it does not match. The GetSpan_ helpers serve both directions: Serialize writes them
 * whole, and Deserialize compares against them with the leading header byte sliced off.
 */
using MessagePack;
using System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// The formatter holds no fields, so an instance carries nothing from one call to the next.
    /// </summary>
    public sealed class SyncIssueFieldTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO>
    {
        // S0, Id
        static System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };

        // S1, CreatedDate
        static System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };

        // S2, ReceivedDate
        static System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };

        // S3, SyncedDate
        static System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        // S4, Sort
        static System.ReadOnlySpan<byte> GetSpan_Sort() => new byte[] { 164, 83, 111, 114, 116 };

        // S5, Type
        static System.ReadOnlySpan<byte> GetSpan_Type() => new byte[] { 164, 84, 121, 112, 101 };

        // S6, Tags
        static System.ReadOnlySpan<byte> GetSpan_Tags() => new byte[] { 164, 84, 97, 103, 115 };

        // S7, Property
        static System.ReadOnlySpan<byte> GetSpan_Property() => new byte[] { 168, 80, 114, 111, 112, 101, 114, 116, 121 };

        // S8, Mandatory
        static System.ReadOnlySpan<byte> GetSpan_Mandatory() => new byte[] { 169, 77, 97, 110, 100, 97, 116, 111, 114, 121 };

        // S9, Attributes
        static System.ReadOnlySpan<byte> GetSpan_Attributes() => new byte[] { 170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115 };

        // S10, VersionReference
        static System.ReadOnlySpan<byte> GetSpan_VersionReference() => new byte[] { 176, 86, 101, 114, 115, 105, 111, 110, 82, 101, 102, 101, 114, 101, 110, 99, 101 };

        // S11, FieldBoxes
        static System.ReadOnlySpan<byte> GetSpan_FieldBoxes() => new byte[] { 170, 70, 105, 101, 108, 100, 66, 111, 120, 101, 115 };

        // S12, FieldType
        static System.ReadOnlySpan<byte> GetSpan_FieldType() => new byte[] { 169, 70, 105, 101, 108, 100, 84, 121, 112, 101 };

        // S13, IssueTemplateId
        static System.ReadOnlySpan<byte> GetSpan_IssueTemplateId() => new byte[] { 175, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };

        /// <summary>
        /// A null value becomes a single nil token. Any other value becomes a map of exactly 14
        /// key/value pairs, always in the order below.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // The resolver is fetched once and reused for every property. GetFormatterWithVerify
            // throws if the resolver has no formatter for the requested type, so a misconfigured
            // resolver fails here rather than writing a partial map.
            IFormatterResolver formatterResolver = options.Resolver;
            // The count given here must equal the number of key/value pairs written below. Adding
            // or removing a property means changing both, or readers will take the wrong number of
            // entries.
            writer.WriteMapHeader(14);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Sort());
            // Sort is written directly as an integer, not through a resolved formatter;
            // Deserialize reads it back with ReadInt32.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_Type());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
            writer.WriteRaw(GetSpan_Tags());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Tags, options);
            writer.WriteRaw(GetSpan_Property());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Property, options);
            writer.WriteRaw(GetSpan_Mandatory());
            // Mandatory is written directly as a boolean and read back with ReadBoolean.
            writer.Write(value.Mandatory);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Attributes, options);
            writer.WriteRaw(GetSpan_VersionReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.VersionReference, options);
            writer.WriteRaw(GetSpan_FieldBoxes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldBoxes, options);
            writer.WriteRaw(GetSpan_FieldType());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldType, options);
            writer.WriteRaw(GetSpan_IssueTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateId, options);
        }

        /// <summary>
        /// Returns null for a nil token. Otherwise it starts from a new SyncIssueFieldTemplateDTO
        /// and assigns only the properties whose keys appear in the map. Missing keys keep the
        /// constructor's values, and a key that appears twice leaves the last value read.
        /// Unrecognised keys are skipped together with their values, so extra entries do not fail
        /// the read.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and throws once it passes the limit in
            // options.Security. The Depth-- before the return undoes it, so the two must stay
            // paired.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // length is the entry count taken from the incoming map, not the 14 that Serialize
            // writes. The loop runs once per key/value pair, whatever that count is.
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO();

            for (int i = 0; i < length; i++)
            {
                // ReadStringSpan yields the key's bytes without the string header, so keys are
                // matched as bytes and no string is allocated.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Switching on byte length first narrows each key to a few candidates. A length
                // that no property uses goes to default, where Skip consumes the value so the
                // reader stays aligned on the next key.
                switch (stringKey.Length)
                {
                    default:
                        reader.Skip();
                        continue;

                    case 2:
                        // For a short key, GetKey packs the bytes into a ulong and advances the
                        // span past them, so one numeric comparison checks the whole key.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 11:
                        // Keys whose length belongs to a single property are checked byte for byte
                        // against the stored span, minus its header byte.
                        if (!stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;

                    case 12:
                        if (!stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;

                    case 10:
                        // Three properties have 10-byte keys. This GetKey call consumes the first
                        // 8 bytes and picks a candidate, and the second GetKey inside each case
                        // reads the remaining 2 bytes, which must also match. Two candidates
                        // expect the same tail value, so their first 8 bytes alone tell them
                        // apart.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default:
                                reader.Skip();
                                continue;

                            case 7008837306717993299UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL)
                                {
                                    reader.Skip();
                                    continue;
                                }

                                result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                                continue;

                            case 8391721685706110017UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29541UL)
                                {
                                    reader.Skip();
                                    continue;
                                }

                                result.Attributes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;

                            case 8678228006048983366UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29541UL)
                                {
                                    reader.Skip();
                                    continue;
                                }

                                result.FieldBoxes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 4:
                        // A 4-byte key fits in one GetKey value, so this switch identifies Sort,
                        // Tags or Type outright, without a further check.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default:
                                reader.Skip();
                                continue;

                            case 1953656659UL:
                                // ReadInt32 throws if the token is not an integer or does not fit
                                // in an int.
                                result.Sort = reader.ReadInt32();
                                continue;

                            case 1936154964UL:
                                result.Tags = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;

                            case 1701869908UL:
                                result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 8:
                        // An 8-byte key is consumed whole by one GetKey call, so this single
                        // comparison checks every byte.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 8751745755891331664UL)
                        {
                            reader.Skip();
                            continue;
                        }

                        result.Property = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 9:
                        // Both 9-byte keys are told apart by their first 8 bytes. GetKey has
                        // advanced the span past those bytes, so stringKey[0] is the ninth and
                        // last byte, which is checked before the value is assigned.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default:
                                reader.Skip();
                                continue;

                            case 8245937404384272717UL:
                                if (stringKey[0] != 121U)
                                {
                                    reader.Skip();
                                    continue;
                                }

                                // ReadBoolean throws on a token that is not a boolean.
                                result.Mandatory = reader.ReadBoolean();
                                continue;

                            case 8104601794721966406UL:
                                if (stringKey[0] != 101U)
                                {
                                    reader.Skip();
                                    continue;
                                }

                                result.FieldType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 16:
                        // The 16-byte and 15-byte keys each belong to a single property, so one
                        // byte comparison decides the match.
                        if (!stringKey.SequenceEqual(GetSpan_VersionReference().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.VersionReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;

                    case 15:
                        if (!stringKey.SequenceEqual(GetSpan_IssueTemplateId().Slice(1)))
                        {
                            reader.Skip();
                            continue;
                        }

                        result.IssueTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Undoes the DepthStep above once every entry has been read or skipped.
            reader.Depth--;
            return result;
        }
    }

}
