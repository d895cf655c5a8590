/*
 * Converts SyncComputationTemplateDTO and SyncDashboardDTO objects to and from MessagePack maps
 * whose keys are property-name strings. Serialize writes a map header with a fixed entry count,
 * then each pre-encoded key as raw bytes followed by its value, handing strings, dates and lists
 * to formatters taken from options.Resolver. Deserialize reads the map header, then for each entry
 * reads the key bytes and dispatches first on key length, then on integer chunks from
 * AutomataKeyGen.GetKey or a byte comparison, and assigns the matching property. The same static
 * key spans feed both directions, and neither class keeps instance state. Deserialize must pair
 * its DepthStep with the final Depth decrement so nesting depth stays balanced across nested
 * formatters.
 */
using MessagePack;
using System;
using System.Buffers;
using System.Collections.Generic;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Writes and reads all ten properties as one map, and leaves any property whose key is missing
    /// from the input at whatever value the parameterless constructor gives it.
    /// </summary>
    public sealed class SyncComputationTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncComputationTemplateDTO>
    {
        /// <summary>
        /// Each span holds a complete encoded key, including the string header byte, so Serialize
        /// can copy it straight to the output without re-encoding it. Deserialize compares against
        /// Slice(1) because ReadStringSpan returns only the bytes after that header.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_TemplateId() { return new byte[11] { 170, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Spreadsheet() { return new byte[12] { 171, 83, 112, 114, 101, 97, 100, 115, 104, 101, 101, 116 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ItemType() { return new byte[9] { 168, 73, 116, 101, 109, 84, 121, 112, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Inputs() { return new byte[7] { 166, 73, 110, 112, 117, 116, 115 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Outputs() { return new byte[8] { 167, 79, 117, 116, 112, 117, 116, 115 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_PresetIds() { return new byte[10] { 169, 80, 114, 101, 115, 101, 116, 73, 100, 115 }; }

        /// <summary>
        /// Output is a map of exactly ten key/value pairs in the fixed order below; readers of this
        /// format match on the key, not on position.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncComputationTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null object becomes a single nil token instead of a map, and Deserialize turns
            // that token back into null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // The header count must equal the number of WriteRaw/Serialize pairs that follow
            // (ten). If a property is added or removed without changing this number, the map no
            // longer matches its header and later data is read as the wrong entries.
            writer.WriteMapHeader(10);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_TemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TemplateId, options);
            writer.WriteRaw(GetSpan_Spreadsheet());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Spreadsheet, options);
            writer.WriteRaw(GetSpan_ItemType());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ItemType, options);
            writer.WriteRaw(GetSpan_Inputs());
            // Null lists and the list contents are handled by the resolver's list formatter, which
            // recurses into the element type's formatter for each item.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>>().Serialize(ref writer, value.Inputs, options);
            writer.WriteRaw(GetSpan_Outputs());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>>().Serialize(ref writer, value.Outputs, options);
            writer.WriteRaw(GetSpan_PresetIds());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.PresetIds, options);
        }

        /// <summary>
        /// Builds the object from a map in any key order; a later duplicate key overwrites the
        /// earlier value, and a map with zero entries yields a fresh default object.
        /// </summary>
        public global::CoreWebApi.Sync.SyncComputationTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // TryReadNil consumes the nil token when present, so a nil input returns null without
            // touching the depth counter.
            if (reader.TryReadNil()) return null;
            
            // Raises reader.Depth and throws if the configured maximum object-graph depth is
            // exceeded, which bounds recursion through nested lists of DTOs.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The entry count comes from the input, not from the ten properties, so extra or
            // missing entries are allowed.
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncComputationTemplateDTO();
            for (int i = 0; i < length; i++)
            {
                // Reads just the key's bytes, leaving the reader positioned on that entry's value.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Dispatching on length first narrows each key to at most a few candidates before
                // any byte comparison.
                switch (stringKey.Length)
                {
                    // Unknown keys, and known lengths whose bytes do not match, land here. Skip
                    // steps over the whole value, including nested maps or arrays, so the next
                    // iteration starts on a key rather than misreading a value as one.
                    default:
                    ERROR:
                        reader.Skip();
                        break;
                    case 2:
                        // GetKey packs the leading bytes of the span into an integer and advances
                        // the span past them, so one comparison covers a whole two-byte key.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto ERROR;
                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 126944023703113UL) goto ERROR;
                        result.Inputs = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>>().Deserialize(ref reader, options);
                        break;
                    case 7:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32497670068401487UL) goto ERROR;
                        result.Outputs = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncComputationCellAttributeDTO>>().Deserialize(ref reader, options);
                        break;
                    case 8:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309475598741894217UL) goto ERROR;
                        result.ItemType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 9:
                        // Keys with no GetKey branch are matched by comparing the full key bytes
                        // against the stored span minus its header byte.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_PresetIds().Slice(1))) goto ERROR;
                        result.PresetIds = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        // A ten-byte key is consumed in two GetKey calls: the first chunk selects
                        // the candidate property and the second call checks the remaining bytes,
                        // so both parts must match before the value is read.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 7008837306717993299UL:
                                // A first chunk that matches but a tail that does not still goes
                                // to ERROR, so the value is skipped and SyncedDate keeps its
                                // default.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL) goto ERROR;
                                result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                break;
                            case 7310575213499737428UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto ERROR;
                                result.TemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 11:
                        // Same two-step match as the ten-byte case, choosing between the two
                        // eleven-byte property keys.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 4928175442774815299UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6648929UL) goto ERROR;
                                result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                break;
                            case 7526469771742834771UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7628133UL) goto ERROR;
                                result.Spreadsheet = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 12:
                        // The full-span comparison is the only check for this length, since no
                        // other property key here has twelve bytes.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) goto ERROR;
                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                }
            }

            // Undoes the DepthStep above so sibling objects read later are not counted as nested;
            // an exception thrown before this point leaves the counter raised.
            reader.Depth--;
            return result;
        }
    }

    /// <summary>
    /// Handles thirteen properties, including an int Sort and a Tags collection typed as
    /// ICollection&lt;string&gt;, following the same key-matching scheme as the formatter above.
    /// </summary>
    public sealed class SyncDashboardDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDashboardDTO>
    {
        /// <summary>
        /// Keys are stored pre-encoded with their header byte; Slice(1) in Deserialize strips that
        /// byte so it can be compared with the key bytes the reader returns.
        /// </summary>
        static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[6] { 165, 84, 105, 116, 108, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Sort() { return new byte[5] { 164, 83, 111, 114, 116 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Type() { return new byte[5] { 164, 84, 121, 112, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Attributes() { return new byte[11] { 170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ExternalMeta() { return new byte[13] { 172, 69, 120, 116, 101, 114, 110, 97, 108, 77, 101, 116, 97 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ExternalReference() { return new byte[18] { 177, 69, 120, 116, 101, 114, 110, 97, 108, 82, 101, 102, 101, 114, 101, 110, 99, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }
        static global::System.ReadOnlySpan<byte> GetSpan_Tags() { return new byte[5] { 164, 84, 97, 103, 115 }; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncDashboardDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // Thirteen must match the thirteen key/value pairs written below.
            writer.WriteMapHeader(13);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Sort());
            // Sort is written directly as a MessagePack integer instead of going through the
            // resolver, and Deserialize reads it back with ReadInt32.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_Type());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Attributes, options);
            writer.WriteRaw(GetSpan_ExternalMeta());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExternalMeta, options);
            writer.WriteRaw(GetSpan_ExternalReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExternalReference, options);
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
            writer.WriteRaw(GetSpan_Tags());
            // The resolver supplies whatever formatter it maps to ICollection<string>, so the
            // concrete collection type produced when reading back depends on that resolver.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Serialize(ref writer, value.Tags, options);
        }

        /// <summary>
        /// Accepts keys in any order; an unknown key has its value skipped, a duplicate key
        /// overwrites the earlier value, and an absent key leaves the constructor default.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDashboardDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) return null;
            
            // Counts this map as one nesting level and fails once the configured depth limit is
            // passed.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncDashboardDTO();
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    ERROR:
                        reader.Skip();
                        break;
                    case 2:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) goto ERROR;
                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        // Four-byte keys fit in a single GetKey chunk, so the switch value alone
                        // identifies the property and no second check is needed.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 1936154964UL:
                                result.Tags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Deserialize(ref reader, options);
                                break;
                            case 1953656659UL:
                                // ReadInt32 throws if the value is not an integer that fits in an
                                // int, unlike a string entry, where a mismatch would surface
                                // inside the string formatter.
                                result.Sort = reader.ReadInt32();
                                break;
                            case 1701869908UL:
                                result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL) goto ERROR;
                        result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        // Both ten-byte keys are split into a first chunk that picks the property
                        // and a remainder that must also match.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 8391721685706110017UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 29541UL) goto ERROR;
                                result.Attributes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            case 7008837306717993299UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL) goto ERROR;
                                result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 11:
                        // CreatedDate is the only eleven-byte key for this type, so one full-byte
                        // comparison decides it.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) goto ERROR;
                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                    case 12:
                        // Two properties share the twelve-byte length; the first chunk separates
                        // them and the second call checks the remaining bytes.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 7234318571485226322UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1702125892UL) goto ERROR;
                                result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                break;
                            case 7809644666444609605UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1635018061UL) goto ERROR;
                                result.ExternalMeta = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 15:
                        // Both fifteen-byte keys share the same first chunk, so that chunk is
                        // checked once and the second chunk alone decides between CreatedByTeamId
                        // and CreatedByUserId.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) goto ERROR;
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 28228231805359225UL:
                                result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            case 28228253348222329UL:
                                result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                break;
                            default:
                                goto ERROR;
                        }

                        break;
                    case 17:
                        // ExternalReference is the only seventeen-byte key and is checked by
                        // comparing all its bytes.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ExternalReference().Slice(1))) goto ERROR;
                        result.ExternalReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                }
            }

            // Balances the DepthStep taken at the start of this method.
            reader.Depth--;
            return result;
        }
    }
}
