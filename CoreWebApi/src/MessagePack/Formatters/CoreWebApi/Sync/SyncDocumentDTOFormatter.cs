/*
 * Converts a SyncDocumentDTO to and from a MessagePack map whose keys are property-name strings.
 * Serialize writes a fixed twelve-entry map. Each key is emitted from a prebuilt byte span, and
 * each value goes through the resolver's formatter, except the two booleans, which are written
 * directly. Deserialize accepts whatever entry count the data declares and identifies each key
 * first by its byte length, then by packed key numbers or a byte comparison with the same spans.
 * It then assigns the matching property on a new object. Unmatched keys have their value skipped,
 * and the reader's nesting depth is raised before the map is read and lowered after it.
 */
using global::MessagePack;
using global::System;
using global::System.Buffers;
using global::MessagePack.Internal;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Holds no instance fields: everything a call needs comes in through its parameters, and the
    /// key spans are static.
    /// </summary>
    public sealed class SyncDocumentDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDocumentDTO>
    {
        /// <summary>
        /// Each GetSpan_ method returns one complete map key as ready-to-write bytes: a single
        /// leading header byte followed by the key characters. WriteRaw can emit it without
        /// encoding, and Deserialize compares only the characters by dropping the first byte with
        /// Slice(1).
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[3]{162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DocumentResourceId() { return new byte[19]{178, 68, 111, 99, 117, 109, 101, 110, 116, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_FullPath() { return new byte[9]{168, 70, 117, 108, 108, 80, 97, 116, 104}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DisplayName() { return new byte[12]{171, 68, 105, 115, 112, 108, 97, 121, 78, 97, 109, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ParentFolderId() { return new byte[15]{174, 80, 97, 114, 101, 110, 116, 70, 111, 108, 100, 101, 114, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_IsFolder() { return new byte[9]{168, 73, 115, 70, 111, 108, 100, 101, 114}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_IsHidden() { return new byte[9]{168, 73, 115, 72, 105, 100, 100, 101, 110}; }
        
        /// <summary>
        /// A null value is written as nil, which Deserialize turns back into null; any other value
        /// becomes a map of exactly twelve key/value pairs.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncDocumentDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
        // The resolver is read once and reused for every property; GetFormatterWithVerify fails
        // when the resolver has no formatter for the requested type.
        IFormatterResolver formatterResolver = options.Resolver;
            
            // This count must equal the number of key/value pairs written below; if it were higher
            // or lower, a reader would take the following data as entries or leave entries unread.
            // Adding a property means changing this count, adding a pair here and adding a
            // matching length case in Deserialize.
            writer.WriteMapHeader(12);
            // Each pair is a raw key followed by its value; the order here fixes the order on the
            // wire, but Deserialize matches keys in any order.
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_DocumentResourceId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DocumentResourceId, options);
            writer.WriteRaw(GetSpan_FullPath());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FullPath, options);
            writer.WriteRaw(GetSpan_DisplayName());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DisplayName, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_ParentFolderId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ParentFolderId, options);
            writer.WriteRaw(GetSpan_IsFolder());
            // Booleans bypass the resolver and use the writer directly, matching the ReadBoolean
            // calls that read them back.
            writer.Write(value.IsFolder);
            writer.WriteRaw(GetSpan_IsHidden());
            writer.Write(value.IsHidden);
        }

        /// <summary>
        /// Returns null for nil; otherwise builds a new object and fills in only the properties
        /// whose keys appear in the map. Properties whose keys are absent keep their constructor
        /// values.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDocumentDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Nil is consumed and handled before DepthStep, so a null value does not count toward
            // the nesting depth.
            if (reader.TryReadNil())
            {
                return null;
            }

        // DepthStep raises reader.Depth and fails once the security options' maximum depth is
        // passed; the Depth-- before the return restores it after a successful read.
        options.Security.DepthStep(ref reader);
        IFormatterResolver formatterResolver = options.Resolver;
            // The loop count comes from the data, not from the twelve written by Serialize, so
            // maps with fewer, extra or repeated keys are still walked to their end. With a
            // repeated key, the later value wins.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncDocumentDTO();

            for (int i = 0; i < length; i++)
            {
                // The key is taken as a raw byte span without building a string, so matching is
                // byte-exact and therefore case-sensitive.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Branching on key length first narrows the candidates cheaply. For example, an
                // 8-byte key can only be FullPath, IsFolder or IsHidden, and a length no property
                // has goes straight to the default branch.
                switch (stringKey.Length)
                {
                    // The default branch and every failed match meet at FAIL. Skip consumes the
                    // value that belongs to the unrecognised key, so the next iteration starts on
                    // a key; without it, that value would be read as the next key.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey packs up to eight bytes of the key into one number and advances
                        // the span past them. A 2-byte key fits entirely in one number, so one
                        // comparison decides the match.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 8:
                        // An 8-byte key fills exactly one number, so a single switch separates the
                        // three candidates.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 7526747875287266630ul:
                                ____result.FullPath = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 8243105109857694537ul:
                                ____result.IsFolder = reader.ReadBoolean();
                                continue;
                            case 7954874699245712201ul:
                                ____result.IsHidden = reader.ReadBoolean();
                                continue;
                        }

                    case 10:
                        // Only one property has a 10-byte key, so a direct byte comparison against
                        // the span, with its header byte sliced off, decides the match.
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        // An 11-byte key needs two GetKey calls: the first takes 8 bytes and picks
                        // the candidate, and the second takes the remaining 3 bytes. Without the
                        // second check, any key that shared only the first eight bytes would be
                        // accepted.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 4928175442774815299ul:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6648929ul) { goto FAIL; }

                                ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            case 5654657925511342404ul:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6647137ul) { goto FAIL; }

                                ____result.DisplayName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 14:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ParentFolderId().Slice(1))) { goto FAIL; }

                        ____result.ParentFolderId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // A 15-byte key is read as 8 bytes and then 7 bytes. Both candidates share
                        // the same first eight, so that part is checked once here, and the
                        // remaining seven choose between the team and user properties.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427ul) { goto FAIL; }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 28228231805359225ul:
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228253348222329ul:
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 18:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DocumentResourceId().Slice(1))) { goto FAIL; }

                        ____result.DocumentResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Undoes the DepthStep above; it runs only when every entry has been read without an
            // exception.
            reader.Depth--;
            return ____result;
        }
    }

}
