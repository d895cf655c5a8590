/*
 * Converts five sync-related classes to and from MessagePack maps whose keys are the property
 * names as strings. Each Serialize method writes nil for a null object. Otherwise it writes a map
 * header with a fixed entry count, then each pre-encoded key followed by its value, taking
 * non-primitive values through formatters from options.Resolver. Each Deserialize method reads the
 * map header and loops over that many entries. It picks a property first by key length, then by
 * packed key chunks or a byte comparison, and skips keys it doesn't recognise. A DepthStep call at
 * entry and a Depth decrement at exit bracket every object read, while the key spans are static
 * per class and no other state is shared.
 */
using System;
using System.Buffers;
using MessagePack;
using MsgPack = MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using global::CoreWebApi.Sync;


    /// <summary>
    /// Turns SyncPushResultDTO into a four-entry map: one DateTimeOffset and three lists, each list
    /// written by a resolver-supplied list formatter for its element type.
    /// </summary>
    public sealed class SyncPushResultDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncPushResultDTO>
    {
        // SyncedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        // Locations
        private static global::System.ReadOnlySpan<byte> GetSpan_Locations() => new byte[] { 169, 76, 111, 99, 97, 116, 105, 111, 110, 115 };
        // Issues
        private static global::System.ReadOnlySpan<byte> GetSpan_Issues() => new byte[] { 166, 73, 115, 115, 117, 101, 115 };
        // Processes
        private static global::System.ReadOnlySpan<byte> GetSpan_Processes() => new byte[] { 169, 80, 114, 111, 99, 101, 115, 115, 101, 115 };

        /// <summary>
        /// Writes SyncedDate, Locations, Issues, Processes in that order, though Deserialize
        /// matches by key and does not rely on the order.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncPushResultDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null object becomes a single nil, which Deserialize maps back to null through
            // TryReadNil.
            if (value == null) { writer.WriteNil(); return; }

            var formatterResolver = options.Resolver;
            // This count must equal the number of key/value pairs written below; changing the
            // properties without changing it leaves a malformed map for any reader.
            writer.WriteMapHeader(4);

            // WriteRaw copies the span as-is, so the span must already be a complete encoded key,
            // and the value written next becomes its pair.
            writer.WriteRaw(GetSpan_SyncedDate());
            // SyncedDate is a DateTimeOffset here but a DateTime in the other formatters, so a
            // different resolver formatter handles it.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTimeOffset>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Locations());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationDTO>>(formatterResolver).Serialize(ref writer, value.Locations, options);
            writer.WriteRaw(GetSpan_Issues());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDTO>>(formatterResolver).Serialize(ref writer, value.Issues, options);
            writer.WriteRaw(GetSpan_Processes());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessDTO>>(formatterResolver).Serialize(ref writer, value.Processes, options);
        }

        /// <summary>
        /// Starts from the parameterless constructor and sets only properties whose keys appear, so
        /// absent keys keep their constructor defaults and a repeated key overwrites the earlier
        /// value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncPushResultDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil in place of a map yields null, consumes the nil and leaves depth untouched.
            if (reader.TryReadNil()) { return null; }
            // Raises the reader's depth so the security settings can reject overly deep nesting;
            // the Depth decrement before returning balances it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // length counts key/value pairs, and each loop pass must consume exactly one key and
            // one value or the reader falls out of step.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncPushResultDTO();

            for (int i = 0; i < length; i++)
            {
                // Reads the key's UTF-8 bytes as a span without building a string; the switch
                // below narrows candidates by byte length first.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    // Unknown lengths and known lengths with mismatched bytes both land here; Skip
                    // consumes the unread value of any type, keeping the loop aligned with the
                    // map.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    // SyncedDate is the only ten-byte key in this type, so one full byte
                    // comparison settles it.
                    case 10:
                        // Slice(1) drops the first byte of the stored span, which WriteRaw emits
                        // ahead of the key text, so only the key's own bytes are compared.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }
                        ____result.SyncedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTimeOffset>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 9:
                        // Locations and Processes both have nine bytes; GetKey packs the first
                        // eight into one number and advances stringKey past them, leaving a single
                        // byte.
                        var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        switch (keyAsPropertyName)
                        {
                            default: goto FAIL;
                            // For the key Locations, the first eight bytes match this case and
                            // stringKey now holds only its ninth byte, which must also match
                            // before the list is read.
                            case 7957695015157985100UL: //Locations
                                if (stringKey[0] != (byte)'s') { goto FAIL; }
                                ____result.Locations = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationDTO>>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 7310313499449586256UL: //Processes
                                if (stringKey[0] != (byte)'s') { goto FAIL; }
                                ____result.Processes = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessDTO>>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                    // Issues is six bytes, so one packed chunk covers the whole key and no
                    // remainder check is needed.
                    case 6:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 126879599391561UL: //Issues
                                ____result.Issues = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDTO>>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                }
            }

            // Undoes the DepthStep from the start, so later sibling values are measured at the
            // correct nesting level.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Turns SyncResourceConfig into a two-entry map of ints, written and read as primitives
    /// without going through the resolver.
    /// </summary>
    public sealed class SyncResourceConfigFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncResourceConfig>
    {
        // PageSize
        private static global::System.ReadOnlySpan<byte> GetSpan_PageSize() => new byte[] { 168, 80, 97, 103, 101, 83, 105, 122, 101 };
        // RetryCount
        private static global::System.ReadOnlySpan<byte> GetSpan_RetryCount() => new byte[] { 170, 82, 101, 116, 114, 121, 67, 111, 117, 110, 116 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, SyncResourceConfig value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) { writer.WriteNil(); return; }

            // The count of two must match the two key/value pairs written below.
            writer.WriteMapHeader(2);
            writer.WriteRaw(GetSpan_PageSize());
            // The int goes straight to the writer, and Deserialize reads it back with ReadInt32
            // instead of a resolver formatter.
            writer.Write(value.PageSize);
            writer.WriteRaw(GetSpan_RetryCount());
            writer.Write(value.RetryCount);
        }

        /// <summary>
        /// No resolver is captured here because both properties are read directly as ints.
        /// </summary>
        public global::CoreWebApi.Sync.SyncResourceConfig Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) { return null; }
            options.Security.DepthStep(ref reader);
            // Each of the length entries is handled by one pass of the loop below, and unknown
            // keys are skipped.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncResourceConfig();

            for (int i = 0; i < length; i++)
            {
                // Key bytes are matched in place; PageSize is eight bytes and RetryCount ten, so
                // the length switch already separates them.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    // PageSize is the only eight-byte key, and GetKey consumes all eight bytes, so
                    // one number comparison identifies it.
                    case 8:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 7312272751893897552UL: //PageSize
                                ____result.PageSize = reader.ReadInt32();
                                continue;
                        }
                    // RetryCount is compared in full against the stored key minus its first byte.
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_RetryCount().Slice(1))) { goto FAIL; }
                        ____result.RetryCount = reader.ReadInt32();
                        continue;
                }
            }

            // Balances the DepthStep taken on entry.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Turns SyncResourceDTO into a nine-entry map of strings, an enum, a nullable ulong and three
    /// DateTimes, each value written through a formatter from the resolver.
    /// </summary>
    public sealed class SyncResourceDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncResourceDTO>
    {
        // Id
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        // ReferenceEntityId
        private static global::System.ReadOnlySpan<byte> GetSpan_ReferenceEntityId() => new byte[] { 177, 82, 101, 102, 101, 114, 101, 110, 99, 101, 69, 110, 116, 105, 116, 121, 73, 100 };
        // MimeType
        private static global::System.ReadOnlySpan<byte> GetSpan_MimeType() => new byte[] { 168, 77, 105, 109, 101, 84, 121, 112, 101 };
        // ResourceType
        private static global::System.ReadOnlySpan<byte> GetSpan_ResourceType() => new byte[] { 172, 82, 101, 115, 111, 117, 114, 99, 101, 84, 121, 112, 101 };
        // FileSize
        private static global::System.ReadOnlySpan<byte> GetSpan_FileSize() => new byte[] { 168, 70, 105, 108, 101, 83, 105, 122, 101 };
        // CreatedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        // ReceivedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        // SyncedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        // Meta
        private static global::System.ReadOnlySpan<byte> GetSpan_Meta() => new byte[] { 164, 77, 101, 116, 97 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncResourceDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) { writer.WriteNil(); return; }

            var formatterResolver = options.Resolver;
            // Nine must match the nine key/value pairs that follow; keep it in step with any
            // property change.
            writer.WriteMapHeader(9);

            writer.WriteRaw(GetSpan_Id());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_ReferenceEntityId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ReferenceEntityId, options);
            writer.WriteRaw(GetSpan_MimeType());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.MimeType, options);
            writer.WriteRaw(GetSpan_ResourceType());
            // The ResourceType enum is written by whatever formatter the options' resolver
            // supplies, so its encoding depends on that resolver.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::CoreWebApi.Sync.ResourceType>(formatterResolver).Serialize(ref writer, value.ResourceType, options);
            writer.WriteRaw(GetSpan_FileSize());
            // FileSize is nullable, so its formatter is asked for Nullable<ulong> and not plain
            // ulong.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<ulong>>(formatterResolver).Serialize(ref writer, value.FileSize, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Meta());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Meta, options);
        }

        /// <summary>
        /// Dispatches on key length: 2 is Id, 17 ReferenceEntityId, 8 MimeType or FileSize, 12
        /// ResourceType or ReceivedDate, 11 CreatedDate, 10 SyncedDate and 4 Meta.
        /// </summary>
        public global::CoreWebApi.Sync.SyncResourceDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) { return null; }
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // Each of the length pairs is consumed by one loop pass; absent keys leave properties
            // at their defaults.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncResourceDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // Two bytes fit in one packed chunk, so this single comparison identifies
                        // Id.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }
                        ____result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 17:
                        // ReferenceEntityId is the only seventeen-byte key, so a full byte
                        // comparison against the stored key minus its first byte decides it.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReferenceEntityId().Slice(1))) { goto FAIL; }
                        ____result.ReferenceEntityId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 8:
                        // MimeType and FileSize are both eight bytes, fully consumed by one GetKey
                        // call, so the packed value alone tells them apart.
                        var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        switch (keyAsPropertyName)
                        {
                            default: goto FAIL;
                            case 7309475598608197965UL: //MimeType
                                ____result.MimeType = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 7312272751894227270UL: //FileSize
                                ____result.FileSize = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.Nullable<ulong>>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                    case 12:
                        // Twelve-byte keys take two GetKey calls: this first one packs bytes one
                        // to eight and selects the candidate, and the second packs the remaining
                        // four and must also match.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 7305808869231650130UL: //ResourceType
                                // For ResourceType, the first chunk already matched the case
                                // above, and this call checks the last four bytes; a key sharing
                                // only the first eight bytes goes to FAIL and its value is
                                // skipped.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1701869908UL) { goto FAIL; }
                                ____result.ResourceType = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::CoreWebApi.Sync.ResourceType>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 7234318571485226322UL: //ReceivedDate
                                // The same two-step check for ReceivedDate, whose first eight
                                // bytes selected this case.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1702125892UL) { goto FAIL; }
                                ____result.ReceivedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                    case 11:
                        // CreatedDate is the only eleven-byte key here, so a full byte comparison
                        // decides it.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }
                        ____result.CreatedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 10:
                        // SyncedDate is the only ten-byte key in this type, matched by full
                        // comparison and read as a DateTime.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }
                        ____result.SyncedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Meta is the only four-byte key, covered by one packed chunk.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1635018061UL) { goto FAIL; }
                        ____result.Meta = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                }
            }

            // Balances the DepthStep taken on entry before the result is handed back.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Turns SyncResourceEntity into a three-entry map of strings; ResourceType is a string here,
    /// unlike the enum of the same name in SyncResourceDTO.
    /// </summary>
    public sealed class SyncResourceEntityFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncResourceEntity>
    {
        // ResourceId
        private static global::System.ReadOnlySpan<byte> GetSpan_ResourceId() => new byte[] { 170, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100 };
        // ResourceType
        private static global::System.ReadOnlySpan<byte> GetSpan_ResourceType() => new byte[] { 172, 82, 101, 115, 111, 117, 114, 99, 101, 84, 121, 112, 101 };
        // ResourceMime
        private static global::System.ReadOnlySpan<byte> GetSpan_ResourceMime() => new byte[] { 172, 82, 101, 115, 111, 117, 114, 99, 101, 77, 105, 109, 101 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncResourceEntity value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) { writer.WriteNil(); return; }

            var formatterResolver = options.Resolver;
            // Three must match the three key/value pairs written below.
            writer.WriteMapHeader(3);

            writer.WriteRaw(GetSpan_ResourceId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ResourceId, options);
            writer.WriteRaw(GetSpan_ResourceType());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ResourceType, options);
            writer.WriteRaw(GetSpan_ResourceMime());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.ResourceMime, options);
        }

        /// <summary>
        /// Sets only the properties whose keys are present; unrecognised keys are skipped and a
        /// repeated key overwrites the earlier value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncResourceEntity Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) { return null; }
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncResourceEntity();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 10:
                        // ResourceId is the only ten-byte key, matched by full comparison against
                        // the stored key minus its first byte.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ResourceId().Slice(1))) { goto FAIL; }
                        ____result.ResourceId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 12:
                        // ResourceType and ResourceMime share their first eight bytes, so that
                        // chunk is checked once here and a mismatch goes straight to FAIL.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7305808869231650130UL) { goto FAIL; }
                        // This second call packs the last four bytes, which are the only part that
                        // tells the two twelve-byte keys apart.
                        var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        switch (keyAsPropertyName)
                        {
                            default: goto FAIL;
                            case 1701869908UL: //ResourceType
                                ____result.ResourceType = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 1701669197UL: //ResourceMime
                                ____result.ResourceMime = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                }
            }

            // Balances the DepthStep taken on entry.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Turns SyncSubcategoryDTO into a nine-entry map: five strings, an int Sort and three
    /// DateTimes.
    /// </summary>
    public sealed class SyncSubcategoryDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncSubcategoryDTO>
    {
        // Id
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        // Code
        private static global::System.ReadOnlySpan<byte> GetSpan_Code() => new byte[] { 164, 67, 111, 100, 101 };
        // Title
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101 };
        // Type
        private static global::System.ReadOnlySpan<byte> GetSpan_Type() => new byte[] { 164, 84, 121, 112, 101 };
        // CategoryId
        private static global::System.ReadOnlySpan<byte> GetSpan_CategoryId() => new byte[] { 170, 67, 97, 116, 101, 103, 111, 114, 121, 73, 100 };
        // Sort
        private static global::System.ReadOnlySpan<byte> GetSpan_Sort() => new byte[] { 164, 83, 111, 114, 116 };
        // CreatedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        // ReceivedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        // SyncedDate
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncSubcategoryDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) { writer.WriteNil(); return; }

            var formatterResolver = options.Resolver;
            // Nine must match the nine key/value pairs written below.
            writer.WriteMapHeader(9);

            writer.WriteRaw(GetSpan_Id());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Code());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Code, options);
            writer.WriteRaw(GetSpan_Title());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Type());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Type, options);
            writer.WriteRaw(GetSpan_CategoryId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.CategoryId, options);
            writer.WriteRaw(GetSpan_Sort());
            // Sort goes straight to the writer as an int and comes back through ReadInt32,
            // bypassing the resolver.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
        }

        /// <summary>
        /// Dispatches on key length: 2 is Id, 4 Code, Type or Sort, 5 Title, 10 SyncedDate or
        /// CategoryId, 11 CreatedDate and 12 ReceivedDate.
        /// </summary>
        public global::CoreWebApi.Sync.SyncSubcategoryDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) { return null; }
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncSubcategoryDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // Two bytes fit in one packed chunk, so this comparison alone identifies
                        // Id.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }
                        ____result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Code, Type and Sort are all four bytes, read in one chunk, so the packed
                        // value picks among them.
                        var keyAsPropertyName = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        switch (keyAsPropertyName)
                        {
                            default: goto FAIL;
                            case 1701080899UL: //Code
                                ____result.Code = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 1701869908UL: //Type
                                ____result.Type = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 1953656659UL: //Sort
                                ____result.Sort = reader.ReadInt32();
                                continue;
                        }
                    case 5:
                        // Title is the only five-byte key, and one packed chunk covers it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL) { goto FAIL; }
                        ____result.Title = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 10:
                        // SyncedDate and CategoryId both have ten bytes: this first call picks a
                        // candidate by bytes one to eight, and the second must match the remaining
                        // two.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 7008837306717993299UL: //SyncedDate
                                // A ten-byte key whose first eight bytes match SyncedDate but
                                // whose last two differ goes to FAIL, and its value is skipped
                                // without setting SyncedDate.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL) { goto FAIL; }
                                ____result.SyncedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 8751179515808735555UL: //CategoryId
                                // The same remainder check for CategoryId, which must match its
                                // last two bytes before the string is read.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }
                                ____result.CategoryId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }
                        ____result.CreatedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                    case 12:
                        // ReceivedDate is the only twelve-byte key in this type, so a byte
                        // comparison suffices, whereas SyncResourceDTO needs packed chunks to
                        // separate two twelve-byte keys.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }
                        ____result.ReceivedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                        continue;
                }
            }

            // Balances the DepthStep taken on entry.
            reader.Depth--;
            return ____result;
        }
    }

}

#pragma warning restore 168, 219, 414
#pragma warning restore 618
#pragma warning restore 612
