/*
 * Converts three sync DTO types to and from MessagePack maps whose keys are property-name strings.
 * Each Serialize writes a fixed-size map header. Then, for each property, it writes a pre-encoded
 * key span followed by the value. Strings, DateTime values and nested DTOs go through formatters
 * from options.Resolver, while booleans are written directly. Each Deserialize reads the map
 * header and creates an empty DTO. For every entry it reads the key bytes, dispatches on their
 * length and then on their content, assigns the matching property, and skips the value of any key
 * it does not recognise. Nil maps to null in both directions, and every non-nil read is bracketed
 * by a depth step and a depth decrement.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using global::MessagePack;
    using global::MessagePack.Internal;

    /// <summary>
    /// Formats the controller DTO as an eight-entry string-keyed map. Serialize, Deserialize and
    /// the GetSpan key spans below must stay in agreement.
    /// </summary>
    public sealed class SyncProcessControllerDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessControllerDTO>
    {
        /// <summary>
        /// Each GetSpan method returns a key already encoded for WriteRaw: a leading string-header
        /// byte followed by the key's bytes. That is why Deserialize compares the key it reads
        /// against Slice(1).
        /// </summary>
        private static System.ReadOnlySpan<byte> GetSpan_Id()
        {
            return new byte[]{162, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_ProcessId()
        {
            return new byte[]{169, 80, 114, 111, 99, 101, 115, 115, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_CreatedDate()
        {
            return new byte[]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_ReceivedDate()
        {
            return new byte[]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_SyncedDate()
        {
            return new byte[]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_CreatedByUserId()
        {
            return new byte[]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId()
        {
            return new byte[]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_TeamId()
        {
            return new byte[]{166, 84, 101, 97, 109, 73, 100};
        }

        /// <summary>
        /// Writes nil for a null DTO. Otherwise it writes a map whose header count must equal the
        /// number of key/value pairs that follow. Adding or removing a property therefore means
        /// changing the header count as well as adding or removing a WriteRaw/Serialize pair.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessControllerDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count 8 matches the eight WriteRaw calls below. A mismatch would make any reader
            // misparse everything after this map.
            writer.WriteMapHeader(8);
            // Key spans are written raw, with no re-encoding, so each span must already be a
            // complete encoded string.
            writer.WriteRaw(GetSpan_Id());
            // String properties, including null ones, are passed to the resolver's string
            // formatter, whose output follows the key immediately.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_ProcessId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // DateTime values use whatever DateTime formatter the resolver in options supplies, so
            // their wire form depends on that resolver.
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_TeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise keys may arrive in any order. A key that appears twice
        /// is assigned twice, so the later value wins.
        /// </summary>
        public global::CoreWebApi.Sync.SyncProcessControllerDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and checks it against the security
            // settings in options. The Depth-- before returning undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            // The DTO is created before any entry is read, so an empty map (length 0) yields a DTO
            // with constructor defaults rather than null. The same holds for any property whose
            // key is missing.
            var ____result = new global::CoreWebApi.Sync.SyncProcessControllerDTO();
            for (int i = 0; i < length; i++)
            {
                // The key is read as raw bytes rather than a string. Its length picks the switch
                // case, so only keys of a matching length are ever compared by content.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                switch (keyLength)
                {
                    case 2:
                        // GetKey takes the span by ref and reads its bytes as a number. A two-byte
                        // key fits in one such read, so a single numeric compare identifies Id.
                        if (AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 9:
                        // Slice(1) drops the header byte from the stored span, so only the key's
                        // own bytes are compared. Any other nine-byte key falls through to break
                        // and has its value skipped.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessId().Slice(1)))
                        {
                            ____result.ProcessId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 10:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 15:
                        // Both 15-byte keys share the same first eight bytes, so this first GetKey
                        // checks that shared prefix. Because GetKey advanced the span, the inner
                        // switch's second GetKey reads the remaining seven bytes and tells the two
                        // keys apart.
                        if (AutomataKeyGen.GetKey(ref stringKey) == 4784060254698959427UL)
                        {
                            switch (AutomataKeyGen.GetKey(ref stringKey))
                            {
                                case 28228231805359225UL:
                                    ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                case 28228253348222329UL:
                                    ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                            }
                        }

                        break;
                    case 6:
                        if (AutomataKeyGen.GetKey(ref stringKey) == 110266530489684UL)
                        {
                            ____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Reached for any unrecognised key, including a key of known length whose bytes
                // differ. Skip discards that key's value so the next iteration starts at the next
                // key.
                reader.Skip();
            }

            // Undoes the DepthStep above, so values the caller reads afterwards are measured at
            // the correct depth.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Formats the four-string field-template DTO as a four-entry map. The display-template
    /// formatter below asks the resolver for a formatter of this DTO type for its four nested
    /// fields.
    /// </summary>
    public sealed class SyncProcessDisplayFieldTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>
    {
        private static System.ReadOnlySpan<byte> GetSpan_Id()
        {
            return new byte[]{162, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_ProcessDisplayTemplateId()
        {
            return new byte[]{184, 80, 114, 111, 99, 101, 115, 115, 68, 105, 115, 112, 108, 97, 121, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_FieldType()
        {
            return new byte[]{169, 70, 105, 101, 108, 100, 84, 121, 112, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_Attributes()
        {
            return new byte[]{170, 65, 116, 116, 114, 105, 98, 117, 116, 101, 115};
        }

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Header count 4 matches the four key/value pairs written below.
            writer.WriteMapHeader(4);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_ProcessDisplayTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessDisplayTemplateId, options);
            writer.WriteRaw(GetSpan_FieldType());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldType, options);
            writer.WriteRaw(GetSpan_Attributes());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Attributes, options);
        }

        public global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // ReadMapHeader returns the entry count found in the input, not 4. Extra entries are
            // handled by the loop and the Skip fallback, and missing ones leave constructor
            // defaults.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO();
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                // Each key length here belongs to exactly one property: 2 for Id, 24, 9 and 10 for
                // the others. So each case needs a single comparison.
                switch (keyLength)
                {
                    case 2:
                        if (AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 24:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessDisplayTemplateId().Slice(1)))
                        {
                            ____result.ProcessDisplayTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 9:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FieldType().Slice(1)))
                        {
                            ____result.FieldType = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 10:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Attributes().Slice(1)))
                        {
                            ____result.Attributes = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Skips the value of any key not matched above, so the loop stays aligned on
                // key/value pairs.
                reader.Skip();
            }

            // Restores the depth raised by DepthStep before returning.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Formats the display-template DTO as a nine-entry map: three strings, two booleans and four
    /// nested field-template DTOs.
    /// </summary>
    public sealed class SyncProcessDisplayTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessDisplayTemplateDTO>
    {
        private static System.ReadOnlySpan<byte> GetSpan_Id()
        {
            return new byte[]{162, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_ProcessTemplateId()
        {
            return new byte[]{177, 80, 114, 111, 99, 101, 115, 115, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100};
        }

        private static System.ReadOnlySpan<byte> GetSpan_Icon()
        {
            return new byte[]{164, 73, 99, 111, 110};
        }

        private static System.ReadOnlySpan<byte> GetSpan_CustomPositioning()
        {
            return new byte[]{177, 67, 117, 115, 116, 111, 109, 80, 111, 115, 105, 116, 105, 111, 110, 105, 110, 103};
        }

        private static System.ReadOnlySpan<byte> GetSpan_PlanViewerPreview()
        {
            return new byte[]{177, 80, 108, 97, 110, 86, 105, 101, 119, 101, 114, 80, 114, 101, 118, 105, 101, 119};
        }

        private static System.ReadOnlySpan<byte> GetSpan_TitleProcessHeaderFieldTemplate()
        {
            return new byte[]{191, 84, 105, 116, 108, 101, 80, 114, 111, 99, 101, 115, 115, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_SubtitleProcessHeaderFieldTemplate()
        {
            // This key and the next are longer than the others, and their spans begin with two
            // header bytes instead of one. Deserialize therefore compares them after Slice(2)
            // rather than Slice(1).
            return new byte[]{217, 34, 83, 117, 98, 116, 105, 116, 108, 101, 80, 114, 111, 99, 101, 115, 115, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_ThumbnailProcessHeaderFieldTemplate()
        {
            return new byte[]{217, 35, 84, 104, 117, 109, 98, 110, 97, 105, 108, 80, 114, 111, 99, 101, 115, 115, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101};
        }

        private static System.ReadOnlySpan<byte> GetSpan_LabelProcessHeaderFieldTemplate()
        {
            return new byte[]{191, 76, 97, 98, 101, 108, 80, 114, 111, 99, 101, 115, 115, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101};
        }

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessDisplayTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Nine entries, matching the nine WriteRaw calls below in the order they are written.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_ProcessTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessTemplateId, options);
            writer.WriteRaw(GetSpan_Icon());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Icon, options);
            writer.WriteRaw(GetSpan_CustomPositioning());
            // Booleans are written directly by the writer rather than through a resolver
            // formatter, and Deserialize reads them back with ReadBoolean.
            writer.Write(value.CustomPositioning);
            writer.WriteRaw(GetSpan_PlanViewerPreview());
            writer.Write(value.PlanViewerPreview);
            writer.WriteRaw(GetSpan_TitleProcessHeaderFieldTemplate());
            // Each nested DTO is written by whichever formatter the resolver returns for the
            // field-template type, so its encoding sits directly after its key.
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Serialize(ref writer, value.TitleProcessHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_SubtitleProcessHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Serialize(ref writer, value.SubtitleProcessHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_ThumbnailProcessHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Serialize(ref writer, value.ThumbnailProcessHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_LabelProcessHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Serialize(ref writer, value.LabelProcessHeaderFieldTemplate, options);
        }

        public global::CoreWebApi.Sync.SyncProcessDisplayTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // The depth stepped here covers the nested field-template reads below, so deeply
            // nested input is measured against the same limit.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncProcessDisplayTemplateDTO();
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                switch (keyLength)
                {
                    case 2:
                        if (AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    // Three keys are 17 bytes long. The first GetKey reads their first eight bytes
                    // to pick a case. Since the span was advanced, SequenceEqual against Slice(9)
                    // compares the remaining nine bytes, skipping one header byte plus the eight
                    // already read (18 − 9 = 9).
                    case 17:
                        switch (AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 6085334400804811344UL:
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessTemplateId().Slice(9)))
                                {
                                    ____result.ProcessTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 8021031261809374531UL:
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CustomPositioning().Slice(9)))
                                {
                                    // A recognised boolean key must carry a boolean value.
                                    // ReadBoolean fails on any other type instead of skipping it,
                                    // unlike an unknown key.
                                    ____result.CustomPositioning = reader.ReadBoolean();
                                    continue;
                                }

                                break;
                            case 8603398483101183056UL:
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PlanViewerPreview().Slice(9)))
                                {
                                    ____result.PlanViewerPreview = reader.ReadBoolean();
                                    continue;
                                }

                                break;
                        }

                        // A break inside the inner switch only leaves that switch. This outer
                        // break then reaches Skip, so a 17-byte key with unmatched bytes is
                        // skipped rather than assigned to a property.
                        break;
                    case 4:
                        // The four-byte Icon key fits in one GetKey read, so one numeric compare
                        // is enough.
                        if (AutomataKeyGen.GetKey(ref stringKey) == 1852793673UL)
                        {
                            ____result.Icon = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    // The Title and Label keys are both 31 bytes long and differ in their first
                    // eight bytes, which picks the case. Slice(9) then checks the remaining 23
                    // bytes (32 − 9).
                    case 31:
                        switch (AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 8030569482096503124UL:
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TitleProcessHeaderFieldTemplate().Slice(9)))
                                {
                                    ____result.TitleProcessHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 8030569512042651980UL:
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_LabelProcessHeaderFieldTemplate().Slice(9)))
                                {
                                    ____result.LabelProcessHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        break;
                    case 34:
                        // The 34- and 35-byte keys each have a unique length, so one full
                        // comparison after the two-byte header is enough.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SubtitleProcessHeaderFieldTemplate().Slice(2)))
                        {
                            ____result.SubtitleProcessHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 35:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ThumbnailProcessHeaderFieldTemplate().Slice(2)))
                        {
                            ____result.ThumbnailProcessHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncProcessDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Discards the value of any key not matched above, so the next loop iteration
                // reads a key.
                reader.Skip();
            }

            // Balances the DepthStep above before the DTO is returned.
            reader.Depth--;
            return ____result;
        }
    }
}
