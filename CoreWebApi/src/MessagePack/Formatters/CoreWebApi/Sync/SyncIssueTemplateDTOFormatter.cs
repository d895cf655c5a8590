/*
 * Converts SyncIssueTemplateDTO objects to and from a MessagePack map keyed by property-name
 * strings. Serialize always writes fourteen pairs in one fixed order. The two boolean flags are
 * written directly. Every other value, including the nested display template, the tag collection
 * and the two DTO lists, goes through formatters from the options' resolver, so their wire shape
 * is defined by those formatters. Deserialize accepts pairs in any order. It groups keys by byte
 * length, tells apart keys that share a length by integer chunks of their bytes, skips values
 * under unrecognised keys, and leaves missing properties at their constructor defaults.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Collections.Generic;

    public sealed class SyncIssueTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueTemplateDTO>
    {
        /// <summary>
        /// Each helper holds one key exactly as written to the stream, with a single leading byte
        /// ahead of the text. WriteRaw emits it unchanged, and the read side compares against
        /// Slice(1), which drops that first byte.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Code() { return new byte[5] { 164, 67, 111, 100, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[6] { 165, 84, 105, 116, 108, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SubcategoryId() { return new byte[14] { 173, 83, 117, 98, 99, 97, 116, 101, 103, 111, 114, 121, 73, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IsPublished() { return new byte[12] { 171, 73, 115, 80, 117, 98, 108, 105, 115, 104, 101, 100 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Current() { return new byte[8] { 167, 67, 117, 114, 114, 101, 110, 116 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_PublishMessage() { return new byte[15] { 174, 80, 117, 98, 108, 105, 115, 104, 77, 101, 115, 115, 97, 103, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Tags() { return new byte[5] { 164, 84, 97, 103, 115 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IssueDisplayTemplate() { return new byte[21] { 180, 73, 115, 115, 117, 101, 68, 105, 115, 112, 108, 97, 121, 84, 101, 109, 112, 108, 97, 116, 101 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IssueStatuses() { return new byte[14] { 173, 73, 115, 115, 117, 101, 83, 116, 97, 116, 117, 115, 101, 115 }; }

        private static global::System.ReadOnlySpan<byte> GetSpan_IssueFieldTemplates() { return new byte[20] { 179, 73, 115, 115, 117, 101, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101, 115 }; }

        /// <summary>
        /// A null value is written as nil; otherwise the fourteen pairs follow in the order of the
        /// statements below.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must equal the number of key and value pairs written below. If a property
            // is added or removed without changing it, a reader will misalign every pair that
            // follows.
            writer.WriteMapHeader(14);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Code());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_SubcategoryId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubcategoryId, options);
            writer.WriteRaw(GetSpan_IsPublished());
            // IsPublished and Current are written as plain MessagePack booleans, without the
            // resolver, and Deserialize reads them back with ReadBoolean.
            writer.Write(value.IsPublished);
            writer.WriteRaw(GetSpan_Current());
            writer.Write(value.Current);
            writer.WriteRaw(GetSpan_PublishMessage());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PublishMessage, options);
            writer.WriteRaw(GetSpan_Tags());
            // Tags is encoded through the resolver's formatter for the ICollection<string>
            // interface, not for its runtime type. On the read side, that same formatter decides
            // which concrete collection is created.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Serialize(ref writer, value.Tags, options);
            writer.WriteRaw(GetSpan_IssueDisplayTemplate());
            // The nested display template and the status and field-template lists are handed to
            // their own formatters. Each nested object raises the reader depth again when it is
            // read back.
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO>().Serialize(ref writer, value.IssueDisplayTemplate, options);
            writer.WriteRaw(GetSpan_IssueStatuses());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueStatusDTO>>().Serialize(ref writer, value.IssueStatuses, options);
            writer.WriteRaw(GetSpan_IssueFieldTemplates());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO>>().Serialize(ref writer, value.IssueFieldTemplates, options);
        }

        public global::CoreWebApi.Sync.SyncIssueTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep increases the reader's depth and throws past the limit set in the options'
            // security settings. The decrement before the return undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The next token must be a map header, and its count sets how many key and value pairs
            // the loop consumes. If a key appears twice, the later value wins.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueTemplateDTO();

            for (int i = 0; i < length; i++)
            {
                // The key comes back without its leading byte, so its length selects a case. For
                // example, GetSpan_SubcategoryId holds 14 bytes, and Slice(1) leaves 13, matching
                // case 13.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Unlisted lengths and failed content checks both land here. Skip discards the
                    // pending value, including nested maps or arrays, so the stream stays aligned
                    // for the next key.
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey packs up to eight bytes of the span into one integer and advances
                        // the span past them, so a two-byte key needs only this one comparison.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        // Two 11-byte keys share this length. The first eight bytes are read as
                        // one integer to decide between CreatedDate and IsPublished, and the inner
                        // check then verifies the remaining three bytes.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 4928175442774815299UL:
                                {
                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6648929UL) { goto FAIL; }

                                    ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                            case 8316297357047133001UL:
                                {
                                    if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6579560UL) { goto FAIL; }

                                    // ReadBoolean expects a boolean token here, which matches how
                                    // Serialize writes this flag.
                                    ____result.IsPublished = reader.ReadBoolean();
                                    continue;
                                }
                        }

                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        continue;
                    // Code and Tags are both four bytes long, so one GetKey read covers each whole
                    // key. The switch on that single value both verifies the key and picks the
                    // property.
                    case 4:
                        {

                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                            {
                                default: goto FAIL;
                                case 1701080899UL:
                                    {
                                        ____result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    }

                                case 1936154964UL:
                                    {
                                        ____result.Tags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Deserialize(ref reader, options);
                                        continue;
                                    }
                            }
                        }

                    case 5:
                        // Title fits within one eight-byte read, so a single comparison confirms
                        // it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL) { goto FAIL; }

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 13:
                        {

                            // SubcategoryId and IssueStatuses are both 13 bytes long. The first
                            // eight bytes separate them, and the nested check confirms the last
                            // five before the value is read.
                            switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                            {
                                default: goto FAIL;
                                case 7450489120182400339UL:
                                    {
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 430729425519UL) { goto FAIL; }

                                        ____result.SubcategoryId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    }

                                case 7022329414204748617UL:
                                    {
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495623304564UL) { goto FAIL; }

                                        ____result.IssueStatuses = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueStatusDTO>>().Deserialize(ref reader, options);
                                        continue;
                                    }
                            }
                        }

                    // Current is seven bytes long, so one read covers the whole key. Like
                    // IsPublished, its value must be a boolean token.
                    case 7:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32772479289292099UL) { goto FAIL; }

                        ____result.Current = reader.ReadBoolean();
                        continue;
                    case 14:
                        // PublishMessage is the only 14-byte key, so it is compared byte for byte
                        // with its stored span minus the leading byte: 15 bytes become 14.
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_PublishMessage().Slice(1))) { goto FAIL; }

                        ____result.PublishMessage = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    // GetSpan_IssueDisplayTemplate holds 21 bytes, and Slice(1) leaves the 20
                    // checked here.
                    case 20:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IssueDisplayTemplate().Slice(1))) { goto FAIL; }

                        ____result.IssueDisplayTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO>().Deserialize(ref reader, options);
                        continue;
                    // GetSpan_IssueFieldTemplates holds 20 bytes, and Slice(1) leaves 19, the
                    // length routed to this case.
                    case 19:
                        if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IssueFieldTemplates().Slice(1))) { goto FAIL; }

                        ____result.IssueFieldTemplates = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueFieldTemplateDTO>>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Restores the depth raised by DepthStep, so later reads through the same reader are
            // measured from the caller's level.
            reader.Depth--;
            return ____result;
        }
    }
}
