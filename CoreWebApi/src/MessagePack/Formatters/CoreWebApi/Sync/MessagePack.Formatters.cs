/*
 * Converts SyncUserDTO objects to and from a MessagePack map of ten string-keyed entries.
 * Serialize writes nil for a null value; otherwise it writes a map header, then each fixed key
 * followed by its value. Strings and DateTime values go through the resolver's formatters, while
 * Current is written directly. Deserialize reads however many entries the map declares, picks a
 * candidate by key length, and confirms it by numeric chunk or byte comparison. Any entry it does
 * not recognise is skipped. A depth step before the loop is paired with a decrement after it.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using MessagePack;

    /// <summary>
    /// Holds no instance state, so each call depends only on its arguments and the static key
    /// spans.
    /// </summary>
    public sealed class SyncUserDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncUserDTO>
    {
        
        /// <summary>
        /// Serialize writes these byte sequences verbatim as map keys, and Deserialize compares
        /// some of them past their first byte, so each array serves both directions.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_DisplayName() => new byte[] { 171, 68, 105, 115, 112, 108, 97, 121, 78, 97, 109, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Email() => new byte[] { 165, 69, 109, 97, 105, 108 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Current() => new byte[] { 167, 67, 117, 114, 114, 101, 110, 116};
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_AvatarUrl() => new byte[] { 169, 65, 118, 97, 116, 97, 114, 85, 114, 108 };
        private static global::System.ReadOnlySpan<byte> GetSpan_DefaultTeamId() => new byte[] { 173, 68, 101, 102, 97, 117, 108, 116, 84, 101, 97, 109, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Locale() => new byte[] { 166, 76, 111, 99, 97, 108, 101 };

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncUserDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Writing nil keeps a null DTO distinct from an empty map; Deserialize turns nil back
            // into null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // The count of 10 must equal the number of key/value pairs written below, or readers
            // will misalign; adding a field means updating both.
            writer.WriteMapHeader(10);
            // WriteRaw copies the bytes without any encoding, so each span must already hold a
            // complete, valid map key.
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_DisplayName());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DisplayName, options);
            writer.WriteRaw(GetSpan_Email());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Email, options);
            writer.WriteRaw(GetSpan_Current());
            // The bool is written directly, mirroring the direct ReadBoolean in Deserialize.
            writer.Write(value.Current);
            writer.WriteRaw(GetSpan_CreatedDate());
            // DateTime encoding is whatever options.Resolver supplies, so both sides need
            // compatible resolvers.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_AvatarUrl());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AvatarUrl, options);
            writer.WriteRaw(GetSpan_DefaultTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DefaultTeamId, options);
            writer.WriteRaw(GetSpan_Locale());
            // Key order here does not matter to Deserialize, which matches each entry by its key
            // bytes.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer,
 													value.Locale, options);
        }

        public global::CoreWebApi.Sync.SyncUserDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Nil is handled before the depth step, so returning null leaves reader.Depth
            // unchanged.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the reader's depth against the security limit in options; the decrement after
            // the loop restores it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The entry count comes from the data, not the 10 written above: absent keys leave the
            // constructor's values, and extra keys are skipped.
            var length = reader.ReadMapHeader();
            // If a key appears twice, the later value overwrites the earlier one, because each
            // match just assigns.
            var ____result = new global::CoreWebApi.Sync.SyncUserDTO();

            for (int i = 0; i < length; i++) 
            {
                // The key is taken as raw bytes without building a string, so matching below works
                // on bytes only.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Switching on length narrows each key to at most two candidates before any
                // content comparison.
                switch (stringKey.Length)
                {
                    case 2:
                        // GetKey reads the next chunk of key bytes as a 64-bit number and advances
                        // stringKey by ref; a short key fits in one chunk.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 11:
                        // Two keys share this length, so the first chunk decides between them and
                        // a second call checks the remaining bytes.
                        var seedGroup1 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (seedGroup1 == 4928175442774815299UL)
                        {
                            // The earlier GetKey already advanced stringKey, so this call sees
                            // only the bytes after the first chunk.
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6648929UL)
                            {
                                ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            }
                        }
                        else if (seedGroup1 == 5654657925511342404UL)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6647137UL)
                            {
                                ____result.DisplayName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }
                        break;
                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 465624460613UL)
                        {
                            ____result.Email = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32772479289292099UL)
                        {
                            // Read directly as a bool, matching writer.Write in Serialize.
                            ____result.Current = reader.ReadBoolean();
                            continue;
                        }
                        break;
                    case 12:
                        // These longer keys are compared byte for byte with the serialization span
                        // minus its first byte, so key bytes are defined in one place.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 10:
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 9:
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_AvatarUrl().Slice(1)))
                        {
                            ____result.AvatarUrl = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 13:
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_DefaultTeamId().Slice(1)))
                        {
                            ____result.DefaultTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 111516164779852UL)
                        {
                            ____result.Locale = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }

                // A key that fails every check, including one with a known length but different
                // content, ends here; skipping its value keeps the reader aligned on the next key.
                reader.Skip();
            }
            // Undoes the DepthStep taken before the loop.
            reader.Depth--;
            return ____result;
        }
    }
    
}
