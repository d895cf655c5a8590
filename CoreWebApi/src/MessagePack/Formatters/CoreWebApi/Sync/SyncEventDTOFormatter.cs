/*
 * Converts SyncEventDTO objects to and from an eight-entry MessagePack map keyed by property-name
 * strings, with every value passed through a formatter from options.Resolver. Serialize writes
 * each key from a prebuilt span and then its value. Deserialize takes entries in any order and
 * narrows each key by length. It then matches by packed numbers or by byte comparison, and skips
 * unknown entries so newer or foreign fields do not stop the read. The spans are used whole for
 * writing and without their first byte for matching.
 */
using global::CoreWebApi.Sync;
using global::MessagePack;
using global::System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncEventDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncEventDTO>
    {
        /// <summary>
        /// Each span is one encoded key string, header byte first. WriteRaw copies it as is, and
        /// Slice(1) leaves the bytes that ReadStringSpan returns for a key.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() => new byte[] {162, 73, 100};

        static ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_Name() => new byte[] {164, 78, 97, 109, 101};

        static ReadOnlySpan<byte> GetSpan_AggregateId() => new byte[] {171, 65, 103, 103, 114, 101, 103, 97, 116, 101, 73, 100};

        static ReadOnlySpan<byte> GetSpan_Data() => new byte[] {164, 68, 97, 116, 97};

        static ReadOnlySpan<byte> GetSpan_Aggregate() => new byte[] {169, 65, 103, 103, 114, 101, 103, 97, 116, 101};

        /// <summary>
        /// A null object is written as nil, and Deserialize returns null for it.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncEventDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) 
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The 8 must equal the number of key/value pairs below. Changing the property set
            // without changing it leaves readers out of step with the stream.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            // Values are encoded by the resolver's formatters for string and DateTime.
            // GetFormatterWithVerify throws if none is registered for the type.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Name());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Name, options);
            writer.WriteRaw(GetSpan_AggregateId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.AggregateId, options);
            writer.WriteRaw(GetSpan_Data());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Data, options);
            writer.WriteRaw(GetSpan_Aggregate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Aggregate, options);
        }

        /// <summary>
        /// Keys that are absent leave the parameterless constructor's defaults in place. A
        /// duplicated key is assigned again, so its last value wins.
        /// </summary>
        public global::CoreWebApi.Sync.SyncEventDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the nesting depth and throws when the options' security limit is
            // exceeded. The Depth-- before the return undoes it.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncEventDTO();
            
            // Each pass consumes one key and exactly one value. A match reads the value and
            // continues; a miss breaks out to Skip.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Length is checked before content, so keys with no matching length, such as 3,
                // skip straight to Skip.
                switch (stringKey.Length)
                {
                    case 2:
                        // GetKey packs up to eight key bytes into a ulong and advances the span,
                        // so a two-byte key is compared as one number.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 4:
                        // A four-byte key is packed whole, so one GetKey value selects Data or
                        // Name.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 1635017028UL:
                                result.Data = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                            case 1701667150UL:
                                result.Name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 9:
                        // Aggregate and AggregateId land in different length cases, 9 and 11, so
                        // the length switch alone keeps them apart. Here the 9-byte key is
                        // compared byte by byte.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_Aggregate().Slice(1)))
                        {
                            result.Aggregate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 10:
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1)))
                        {
                            result.SyncedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
                        // Eleven-byte keys split into 8 + 3 bytes. The first GetKey picks
                        // CreatedDate or AggregateId, and the second must match the last three
                        // bytes or the value is skipped.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 4928175442774815299UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6648929UL)
                                {
                                    result.CreatedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 8386097666549311297UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6572389UL)
                                {
                                    result.AggregateId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        break;
                    case 12:
                        // The only twelve-byte key here is compared byte by byte with its span
                        // minus the header byte.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            result.ReceivedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Skip discards the unmatched value and any nested content, keeping the loop
                // aligned on the next key.
                reader.Skip();
            }

            // Restores the depth raised by DepthStep, so later objects at this level are checked
            // from the same depth.
            reader.Depth--;
            return result;
        }
    }
}
