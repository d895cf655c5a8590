/*
 * Converts SyncTeamTagDTO objects to and from six-entry MessagePack maps: four strings, including
 * the owning team's id, plus three DateTime values. Serialize writes each key's prebuilt bytes and
 * then its value, in one fixed order. Deserialize reads the entries in any order, choosing a
 * branch by key length and then confirming the key's content. Anything unrecognised is skipped, so
 * the readable properties are exactly the ones Serialize writes.
 */
using System;

using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using global::System.Buffers;
    using global::MessagePack;

    public sealed class SyncTeamTagDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncTeamTagDTO>
    {
        
        /// <summary>
        /// Each getter yields a header byte plus the key's bytes; WriteRaw copies it whole, and
        /// Slice(1) strips the header for comparisons while reading.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};
        
        private static global::System.ReadOnlySpan<byte> GetSpan_TeamId() => new byte[] { 166, 84, 101, 97, 109, 73, 100};

        /// <summary>
        /// Null becomes nil. Otherwise six entries are written, with every string and DateTime
        /// routed through options.Resolver.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncTeamTagDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            
            var formatterResolver = options.Resolver;
            // Adding a property means adding a key getter, a write pair here and a read branch,
            // and raising this count to match.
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
            writer.WriteRaw(GetSpan_TeamId());
            // The header promises six pairs, and TeamId is the sixth.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
        }

        /// <summary>
        /// Returns null for nil. Otherwise keys absent from the map leave their properties at the
        /// defaults set by the parameterless constructor.
        /// </summary>
        public global::CoreWebApi.Sync.SyncTeamTagDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // This enforces the configured depth limit; the Depth decrement at the end undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The next token must be a map header, and its count sets how many key/value pairs the
            // loop consumes.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncTeamTagDTO();

            // A key that appears more than once is assigned each time, so the final occurrence
            // wins.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    default:
                    // Every rejected key arrives here; Skip discards the whole value that follows
                    // it, however nested.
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
                    // GetKey packs these five bytes into one integer, and a single comparison
                    // accepts the Title key.
                    case 5:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364uL)
                        {
                            goto FAIL;
                        }

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    // Above eight bytes, keys are matched with SequenceEqual against the stored
                    // span minus its header.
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
                    // TeamId is the only key of length 6, so one packed comparison is enough.
                    case 6:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266530489684uL)
                        {
                            goto FAIL;
                        }

                        ____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}
