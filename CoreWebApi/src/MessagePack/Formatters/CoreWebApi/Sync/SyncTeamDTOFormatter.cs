/*
 * Converts SyncTeamDTO objects to and from MessagePack maps keyed by property name, with nine
 * entries: six strings, one boolean and three DateTime values. Serialize writes a map header, then
 * each key's prebuilt bytes followed by its value. Deserialize accepts the keys in any order and
 * routes each one to a property, first by key length and then by key content. The static span
 * getters feed both sides, so every key Serialize writes is one that Deserialize recognises.
 */
using System;

using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using global::System.Buffers;
    using global::MessagePack;

    public sealed class SyncTeamDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncTeamDTO>
    {
        
        /// <summary>
        /// Each GetSpan_ method returns one key in encoded form: a MessagePack string header byte
        /// followed by the key's bytes. Serialize emits it as is with WriteRaw, while Deserialize
        /// drops the header with Slice(1); the 14-element TeamProfileId array, for example, leaves
        /// 13 bytes to match the case 13 branch.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[] { 164, 78, 97, 109, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Code() => new byte[] { 164, 67, 111, 100, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Current() => new byte[] { 167, 67, 117, 114, 114, 101, 110, 116};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_TeamProfileId() => new byte[] { 173, 84, 101, 97, 109, 80, 114, 111, 102, 105, 108, 101, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncTeamDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // This count must equal the number of key/value pairs written below, or a reader will
            // misread the bytes that follow the map.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Name());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            writer.WriteRaw(GetSpan_Code());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
            writer.WriteRaw(GetSpan_Current());
            // The boolean is written directly rather than through the resolver, and Deserialize
            // reads it back with ReadBoolean.
            writer.Write(value.Current);
            writer.WriteRaw(GetSpan_TeamProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamProfileId, options);
            writer.WriteRaw(GetSpan_Description());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // Dates use whatever DateTime formatter options.Resolver supplies, so both sides need
            // compatible options.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
        }

        /// <summary>
        /// Returns null for a nil token. Otherwise it fills a new SyncTeamDTO only from keys
        /// present in the map, so a missing key leaves its property at the constructor default.
        /// </summary>
        public global::CoreWebApi.Sync.SyncTeamDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // This raises the reader's depth, and the security settings can reject input nested
            // too deeply; the decrement before return restores it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncTeamDTO();

            // The header count, not the number of known properties, drives this loop. Each pass
            // consumes one key and one value, and if a key appears twice the last value wins.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Unknown lengths and every failed match land here; the unmatched key's value
                    // is skipped so the next read starts at a key.
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey packs up to eight leading bytes into one integer, so a key this
                        // short needs a single comparison.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673uL)
                        {
                            goto FAIL;
                        }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Two keys have length 4, so the packed value picks the property; any
                        // other four-byte key is skipped.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: 
                                goto FAIL;
                            case 1701080899uL: 
                                ____result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 1701667150uL: 
                                ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 7:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32772479289292099uL)
                        {
                            goto FAIL;
                        }

                        ____result.Current = reader.ReadBoolean();
                        continue;
                    case 13:
                        if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_TeamProfileId().Slice(1)))
                        {
                            goto FAIL;
                        }

                        ____result.TeamProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        // Two keys have length 11. The first GetKey consumes eight bytes and picks
                        // the candidate, then a second GetKey on the advanced span checks the last
                        // three, so both parts must match.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: 
                                goto FAIL;
                            case 4928175442774815299uL: 
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6648929uL)
                                {
                                    goto FAIL;
                                }

                                ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            case 8390322045806929220uL: 
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481uL)
                                {
                                    goto FAIL;
                                }

                                ____result.Description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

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

            reader.Depth--;
            return ____result;
        }
    }
}
