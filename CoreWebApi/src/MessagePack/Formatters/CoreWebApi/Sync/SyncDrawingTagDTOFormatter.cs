/*
 * Converts SyncDrawingTagDTO objects to and from a six-entry MessagePack map keyed by
 * property-name strings. Serialize writes each key from a prebuilt byte span and then its value,
 * using a formatter taken from options.Resolver. Deserialize accepts the entries in any order. It
 * narrows each key by its length, matches it by content, and skips any entry it does not
 * recognize. The same key spans serve both directions: whole when writing, and without their first
 * byte when comparing against a key read from the stream.
 */
using global::CoreWebApi.Sync;
using global::MessagePack;
using global::System;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncDrawingTagDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncDrawingTagDTO>
    {
        /// <summary>
        /// Each span holds one complete encoded key string: a header byte followed by the key
        /// bytes. WriteRaw can therefore emit the whole key in one copy, and Slice(1) leaves only
        /// the bytes that ReadStringSpan returns for a key.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() => new byte[] {162, 73, 100};

        static ReadOnlySpan<byte> GetSpan_Title() => new byte[] {165, 84, 105, 116, 108, 101};

        static ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101};

        static ReadOnlySpan<byte> GetSpan_DrawingId() => new byte[] {169, 68, 114, 97, 119, 105, 110, 103, 73, 100};

        /// <summary>
        /// A null object is written as a single nil instead of a map, and Deserialize turns that
        /// nil back into null.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncDrawingTagDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null) 
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The header count must equal the number of key/value pairs written below. Adding or
            // removing a property without changing this 6 yields a map that readers will misparse.
            writer.WriteMapHeader(6);
            writer.WriteRaw(GetSpan_Id());
            // Strings and dates are encoded by whatever formatters the options' resolver supplies.
            // GetFormatterWithVerify throws if the resolver has no formatter for the type.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_DrawingId());
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref writer, value.DrawingId, options);        }

        /// <summary>
        /// Properties absent from the map keep the values given by the parameterless constructor. A
        /// key that appears twice is assigned twice, so the later value wins.
        /// </summary>
        public global::CoreWebApi.Sync.SyncDrawingTagDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and throws once the options' security
            // limit is passed. It is paired with the Depth-- before the return.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncDrawingTagDTO();
            
            // Each pass consumes one key and exactly one value. A matched case reads the value and
            // continues; anything else falls through to Skip.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Switching on key length first limits content checks to keys of a known length.
                // For example, a 7-byte key matches no case and goes straight to Skip.
                switch (stringKey.Length)
                {
                    case 2:
                        // A key of up to eight bytes is compared as one number: GetKey packs the
                        // bytes into a ulong and advances the span past them.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                        {
                            result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435611265364UL)
                        {
                            result.Title = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 9:
                        // Keys of length 9 to 12 are compared byte by byte against the stored span
                        // without its header byte.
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
                        if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            result.ReceivedDate = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<DateTime>(formatterResolver).Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Skip discards the value of an unmatched key, including any nested map or array,
                // so the next pass starts on a key.
                reader.Skip();
            }

            // Undoes the DepthStep above, so the next object at this level is checked from the
            // same depth.
            reader.Depth--;
            return result;
        }
    }
}
