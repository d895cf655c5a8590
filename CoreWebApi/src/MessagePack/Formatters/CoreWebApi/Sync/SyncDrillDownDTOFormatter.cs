/*
 * Converts SyncDrillDownDTO objects to and from a twelve-entry MessagePack map keyed by
 * property-name strings. Serialize writes each prebuilt key span and then the value. The two
 * coordinates go directly through the writer; strings and dates go through formatters from
 * options.Resolver. Deserialize accepts entries in any order and narrows each key by its length.
 * It then matches the key either as packed numbers or by byte comparison, and skips values whose
 * key it does not know. The key spans are used whole for writing and minus their first byte for
 * comparing.
 */
using global::CoreWebApi.Sync;
using global::MessagePack;
using global::System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncDrillDownDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDrillDownDTO>
    {
        /// <summary>
        /// Each span holds one encoded key string, header byte first. WriteRaw copies it unchanged,
        /// while Slice(1) strips the header so the rest can be compared with the bytes
        /// ReadStringSpan returns.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() => new byte[] {162, 73, 100};

        static ReadOnlySpan<byte> GetSpan_X() => new byte[] {161, 88};

        static ReadOnlySpan<byte> GetSpan_Y() => new byte[] {161, 89};

        static ReadOnlySpan<byte> GetSpan_DrawingId() => new byte[] {169, 68, 114, 97, 119, 105, 110, 103, 73, 100};

        static ReadOnlySpan<byte> GetSpan_LinkedDrawingId() => new byte[] {175, 76, 105, 110, 107, 101, 100, 68, 114, 97, 119, 105, 110, 103, 73, 100};

        static ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_DrawingTitle() => new byte[] {172, 68, 114, 97, 119, 105, 110, 103, 84, 105, 116, 108, 101};

        static ReadOnlySpan<byte> GetSpan_LinkedDrawingTitle() => new byte[] {178, 76, 105, 110, 107, 101, 100, 68, 114, 97, 119, 105, 110, 103, 84, 105, 116, 108, 101};

        static ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100};

        static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100};

        /// <summary>
        /// A null object becomes a single nil, which Deserialize maps back to null.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncDrillDownDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) 
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The 12 must match the pairs written below. A new property needs both its own
            // key/value pair and a higher count, or readers lose their place in the stream.
            writer.WriteMapHeader(12);
            writer.WriteRaw(GetSpan_Id());
            // Strings and DateTime values are encoded by the resolver's formatters.
            // GetFormatterWithVerify throws if the resolver has none for the type.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_X());
            // X and Y bypass the resolver and use the writer's own encoding for the value.
            // Deserialize reads them back with ReadDouble.
            writer.Write(value.X);
            writer.WriteRaw(GetSpan_Y());
            writer.Write(value.Y);
            writer.WriteRaw(GetSpan_DrawingId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.DrawingId, options);
            writer.WriteRaw(GetSpan_LinkedDrawingId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.LinkedDrawingId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_DrawingTitle());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.DrawingTitle, options);
            writer.WriteRaw(GetSpan_LinkedDrawingTitle());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.LinkedDrawingTitle, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.CreatedByTeamId, options);        }

        /// <summary>
        /// Properties missing from the map keep the defaults from the parameterless constructor,
        /// and a repeated key overwrites the earlier value.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDrillDownDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the nesting depth and throws past the security limit in the
            // options. It is balanced by the Depth-- before the return.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncDrillDownDTO();
            
            // Each pass reads one key and exactly one value. A match reads the value and
            // continues; a miss breaks out to Skip.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // The length switch filters first. A key whose length appears in no case, such as
                // 5, is never compared and its value is skipped.
                switch (stringKey.Length)
                {
                    case 1:
                        // GetKey packs up to eight key bytes into a ulong and advances the span.
                        // Here it consumes the whole one-byte key, so one number separates X from
                        // Y.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 88UL:
                                result.X = reader.ReadDouble();
                                continue;
                            case 89UL:
                                result.Y = reader.ReadDouble();
                                continue;
                        }

                        break;
                    case 2:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 9:
                        // Keys of length 9, 10, 11 and 18 each have one candidate here, checked
                        // byte by byte against its span minus the header byte.
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_DrawingId().Slice(1)))
                        {
                            result.DrawingId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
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
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            result.CreatedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        // Twelve-byte keys take two GetKey calls. The first consumes bytes 0 to 7
                        // and picks DrawingTitle or ReceivedDate; the second packs the remaining
                        // four bytes, which must also match or the value is skipped.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 6081951221040640580UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701606505UL)
                                {
                                    result.DrawingTitle = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 7234318571485226322UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1702125892UL)
                                {
                                    result.ReceivedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        break;
                    case 15:
                        // Fifteen-byte keys split into 8 + 7 bytes. LinkedDrawingId has its own
                        // first-eight-byte value. CreatedByUserId and CreatedByTeamId share
                        // theirs, so only the second GetKey value tells them apart.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 8233816405496981836UL:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228206253930337UL)
                                {
                                    result.LinkedDrawingId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 4784060254698959427UL:
                                // The remaining seven bytes decide the property. A value matching
                                // neither case breaks out and is skipped.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 28228253348222329UL:
                                        result.CreatedByUserId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                    case 28228231805359225UL:
                                        result.CreatedByTeamId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                                        continue;
                                }

                                break;
                        }

                        break;
                    case 18:
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_LinkedDrawingTitle().Slice(1)))
                        {
                            result.LinkedDrawingTitle = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Skip discards the unmatched value, nested content included, so the next pass
                // starts on a key.
                reader.Skip();
            }

            // Restores the depth raised by DepthStep, so the next object at this level is checked
            // from the same depth.
            reader.Depth--;
            return result;
        }
    }
}
