/*
 * Converts SyncFormFieldHistoryDTO objects to and from MessagePack maps keyed by property name.
 * Serialize writes nil for a null object; otherwise it writes a map of twelve pairs, each key a
 * pre-encoded byte span and each value written by a formatter from the options' resolver, with
 * three DateTime fields and strings for the rest. Deserialize reverses this: it reads a map of any
 * size, dispatches each key by its byte length and then by an exact match, and sets the matching
 * property on a fresh object, skipping the values of keys it does not know. The same key spans
 * serve both directions, written whole on output and compared minus their first byte on input.
 */
using CoreWebApi.Sync;
using MessagePack;
using System;
using System.Buffers;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// The formatter keeps no state between calls, so one instance can be shared; everything a call
    /// needs comes in through the writer, reader and options.
    /// </summary>
    public sealed class SyncFormFieldHistoryDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormFieldHistoryDTO>
    {

        /// <summary>
        /// Each span is a complete MessagePack string, a header byte followed by the key bytes;
        /// Serialize copies it straight to the output, and Deserialize matches the incoming key
        /// against it starting from index 1.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id()  { return new byte[3]{162, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormId()  { return new byte[7]{166, 70, 111, 114, 109, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormFieldTemplateId()  { return new byte[20]{179, 70, 111, 114, 109, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormFieldVersionReference()  { return new byte[26]{185, 70, 111, 114, 109, 70, 105, 101, 108, 100, 86, 101, 114, 115, 105, 111, 110, 82, 101, 102, 101, 114, 101, 110, 99, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId()  { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId()  { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate()  { return new byte[12]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate()  { return new byte[13]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate()  { return new byte[11]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Value()  { return new byte[6]{165, 86, 97, 108, 117, 101}; }

        /// <summary>
        /// The span is 28 bytes and the key matched on read is 27, so here too exactly one header
        /// byte precedes the key, as Slice(1) assumes for every span.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_FieldHistoryImageResourceId()  { return new byte[28]{187, 70, 105, 101, 108, 100, 72, 105, 115, 116, 111, 114, 121, 73, 109, 97, 103, 101, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Meta()  { return new byte[5]{164, 77, 101, 116, 97}; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormFieldHistoryDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Twelve pairs follow; this count must stay equal to the number of key/value writes
            // below, or the map will be malformed for any reader.
            writer.WriteMapHeader(12);
            writer.WriteRaw(GetSpan_Id());
            // Every string value, including null handling, is left to the resolver's string
            // formatter; GetFormatterWithVerify throws if no formatter is registered for the type.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
            writer.WriteRaw(GetSpan_FormFieldTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormFieldTemplateId, options);
            writer.WriteRaw(GetSpan_FormFieldVersionReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormFieldVersionReference, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // The three dates are written with the resolver's DateTime formatter, so their
            // encoding depends on the options passed in.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Value());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
            writer.WriteRaw(GetSpan_FieldHistoryImageResourceId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FieldHistoryImageResourceId, options);
            writer.WriteRaw(GetSpan_Meta());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Meta, options);
        }

        public global::CoreWebApi.Sync.SyncFormFieldHistoryDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep increments the reader's depth and throws once the security options' limit
            // is exceeded, which guards against deeply nested input; Depth is decremented again
            // just before the return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The map may hold fewer, more or reordered pairs than Serialize writes; each pair is
            // handled on its own.
            var length = reader.ReadMapHeader();
            // Properties whose keys never appear keep the values they get from the parameterless
            // constructor.
            var ____result = new global::CoreWebApi.Sync.SyncFormFieldHistoryDTO();

            for (int i = 0; i < length; i++)
            {
                // The returned span holds only the key's bytes, without the string header, so it
                // lines up with each stored span from index 1.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Length is the first filter; for example, a 6-byte key can only be FormId, and a
                // 15-byte key is either CreatedByTeamId or CreatedByUserId.
                var key = stringKey.Length;

                switch (key)
                {
                    case 2:
                        // Short keys are checked as one integer that GetKey builds from their
                        // bytes.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) break;

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266531606342UL) break;

                        ____result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 19:
                        // Longer keys are checked by comparing bytes against the stored span
                        // without its header byte.
                        if (!stringKey.SequenceEqual(GetSpan_FormFieldTemplateId().Slice(1))) break;

                        ____result.FormFieldTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 25:
                        if (!stringKey.SequenceEqual(GetSpan_FormFieldVersionReference().Slice(1))) break;

                        ____result.FormFieldVersionReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // GetKey consumes up to eight bytes from stringKey on each call, so this
                        // check covers the leading bytes the two CreatedBy keys share, and the
                        // next call covers what is left.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) break;
                        var key15 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // The tail decides between the two properties; a match on neither reaches
                        // the break below.
                        if (key15 == 28228231805359225UL)
                        {
                            ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        if (key15 == 28228253348222329UL)
                        {
                            ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
                        if (!stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1))) break;

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if (!stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1))) break;

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if (!stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1))) break;

                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 5:
                        // Value shares its five-byte length with no other key here, so one integer
                        // comparison settles it.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435761733974UL) break;

                        ____result.Value = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 27:
                        if (!stringKey.SequenceEqual(GetSpan_FieldHistoryImageResourceId().Slice(1))) break;

                        ____result.FieldHistoryImageResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Meta is the only four-byte key and is checked the same way.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1635018061UL) break;

                        ____result.Meta = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }

                // Any unmatched key lands here; Skip reads past its whole value, nested content
                // included, so the next iteration starts at a key. Without it, the value would be
                // read as the next key.
                reader.Skip();
            }

            // Balances the DepthStep taken on entry, so the depth seen by the enclosing formatter
            // is restored.
            reader.Depth--;
            return ____result;
        }
    }
}
