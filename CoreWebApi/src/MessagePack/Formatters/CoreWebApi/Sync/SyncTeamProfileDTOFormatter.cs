/*
 * Converts SyncTeamProfileDTO objects to and from six-entry MessagePack maps with string keys: two
 * strings, three DateTime values and one boolean. Serialize writes prebuilt key bytes in a fixed
 * order. Deserialize matches keys by length and content in whatever order they arrive and skips
 * any it does not know.
 */
using System;

using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using global::System.Buffers;
    using global::MessagePack;

    public sealed class SyncTeamProfileDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncTeamProfileDTO>
    {
        
        /// <summary>
        /// The leading byte of each array is the string header that WriteRaw emits as is;
        /// Deserialize compares against the array without it, so the 12-element CreatedDate array
        /// matches an 11-byte key.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Current() => new byte[] { 167, 67, 117, 114, 114, 101, 110, 116};

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncTeamProfileDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // This must stay equal to the six pairs written below, since a reader takes exactly
            // that many entries from the map.
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Current());
            // The boolean bypasses the resolver, so options never change its encoding, unlike the
            // strings and dates above.
            writer.Write(value.Current);
        }

        /// <summary>
        /// A nil token gives null. Otherwise only properties whose keys appear are set, and the
        /// rest keep their constructor defaults.
        /// </summary>
        public global::CoreWebApi.Sync.SyncTeamProfileDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // This step is paired with the Depth decrement before return, which keeps nesting
            // depth balanced for the caller.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncTeamProfileDTO();

            // The map's own count bounds the loop, so both extra and absent entries are tolerated.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Skipping the value after an unmatched key keeps the reader aligned on the
                    // next key.
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673uL)
                        {
                            goto FAIL;
                        }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    // One packed comparison covers the whole five-byte key because GetKey reads up
                    // to eight bytes at once.
                    case 5:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364uL)
                        {
                            goto FAIL;
                        }

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    // Keys longer than eight bytes are compared byte for byte instead of packed.
                    case 11:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            goto FAIL;
                        }

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            goto FAIL;
                        }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            goto FAIL;
                        }

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 7:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32772479289292099uL)
                        {
                            goto FAIL;
                        }

                        // ReadBoolean needs a boolean token, so any other type under this key
                        // makes the read fail rather than being skipped.
                        ____result.Current = reader.ReadBoolean();
                        continue;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}
