/*
 * Converts SyncTeamUserDTO objects, which link a user id to a team id, to and from six-entry
 * MessagePack maps: three strings and three DateTime values. Serialize writes the entries with
 * prebuilt key bytes in a fixed order. Deserialize matches each incoming key by length and
 * content, fills the matching property and skips unknown keys.
 */
using System;

using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using global::System.Buffers;
    using global::MessagePack;

    public sealed class SyncTeamUserDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncTeamUserDTO>
    {
        
        /// <summary>
        /// Each array holds a string header byte and then the key's bytes. Serialize writes it
        /// whole, and Deserialize compares against Slice(1); for example, the 11-element SyncedDate
        /// array leaves 10 bytes for the length-10 branch.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[] { 166, 85, 115, 101, 114, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_TeamId() => new byte[] { 166, 84, 101, 97, 109, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};

        /// <summary>
        /// Null is written as nil. Otherwise the six pairs follow in a fixed order, which readers
        /// do not rely on.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncTeamUserDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // If a property is added or removed, this count must change with the written pairs, or
            // the map can no longer be read.
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_UserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
            writer.WriteRaw(GetSpan_TeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise it builds the object from whichever keys are present,
        /// leaving the rest at constructor defaults.
        /// </summary>
        public global::CoreWebApi.Sync.SyncTeamUserDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // This depth step, paired with the decrement before return, lets the security settings
            // limit nesting.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncTeamUserDTO();

            // The loop runs for the map's declared count; each pass reads one key and either
            // deserializes or skips its value.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Keys of unexpected length or content reach this label, and their values are
                    // skipped so the next key is read correctly.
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
                    case 6:
                        // UserId and TeamId are both six bytes, so the packed value of the whole
                        // key picks the property; any other six-byte key is skipped.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: 
                                goto FAIL;
                            case 110266530489684uL: 
                                ____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 110266614641493uL: 
                                ____result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    // Keys over eight bytes are compared in full against the stored bytes instead
                    // of being packed into an integer.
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
                }
            }

            // The increment from DepthStep is undone only on this normal return path.
            reader.Depth--;
            return ____result;
        }
    }
}
