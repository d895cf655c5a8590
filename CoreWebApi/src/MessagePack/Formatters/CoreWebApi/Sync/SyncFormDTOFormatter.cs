/*
 * Converts SyncFormDTO objects to and from MessagePack maps keyed by property name, so the wire
 * form carries field names rather than positions. Serialize writes nil for a null object;
 * otherwise it writes a twelve-entry map whose keys come from prebuilt byte spans and whose values
 * go through formatters taken from the options' resolver. Deserialize reads a map back and routes
 * each key first by its byte length and then by an exact comparison, filling a new object. Keys it
 * does not recognise have their values skipped, and properties absent from the input keep the
 * values a new SyncFormDTO starts with. The key spans serve both directions: they are written
 * whole on output and compared without their first byte on input.
 */
using CoreWebApi.Sync;
using MessagePack;
using System;
using System.Buffers;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// The formatter holds no fields, so one instance can serve any number of calls; all per-call
    /// state lives in the writer, reader and options passed in.
    /// </summary>
    public sealed class SyncFormDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormDTO>
    {

        /// <summary>
        /// Each GetSpan_ method returns a key already encoded as a MessagePack string, header byte
        /// included, so Serialize can emit it with WriteRaw without encoding at run time, while
        /// Deserialize slices off that first byte to get the bare key bytes it compares against.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id()  { return new byte[3]{162, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormTemplateId()  { return new byte[15]{174, 70, 111, 114, 109, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormProfileId()  { return new byte[14]{173, 70, 111, 114, 109, 80, 114, 111, 102, 105, 108, 101, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_FormTemplateCode()  { return new byte[17]{176, 70, 111, 114, 109, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate()  { return new byte[12]{171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate()  { return new byte[13]{172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate()  { return new byte[11]{170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId()  { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId()  { return new byte[16]{175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Rank()  { return new byte[5]{164, 82, 97, 110, 107}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessId()  { return new byte[10]{169, 80, 114, 111, 99, 101, 115, 115, 73, 100}; }

        private static global::System.ReadOnlySpan<byte> GetSpan_Title()  { return new byte[6]{165, 84, 105, 116, 108, 101}; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // This count must match the number of key/value pairs written below; adding or
            // removing a property means changing it too, or readers will misparse everything after
            // the map.
            writer.WriteMapHeader(12);
            // Keys and values must alternate in this order: each WriteRaw emits one key and the
            // following call writes that key's value.
            writer.WriteRaw(GetSpan_Id());
            // GetFormatterWithVerify throws when the resolver has no formatter for the type,
            // instead of returning null, so a misconfigured resolver fails here on the first
            // property.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_FormTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateId, options);
            writer.WriteRaw(GetSpan_FormProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormProfileId, options);
            writer.WriteRaw(GetSpan_FormTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormTemplateCode, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // The three DateTime fields use whatever DateTime formatter the resolver supplies, so
            // how they are encoded depends on the options passed in.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_Rank());
            // Rank is the only decimal field and goes through the resolver's decimal formatter.
            formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Rank, options);
            writer.WriteRaw(GetSpan_ProcessId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessId, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
        }

        public global::CoreWebApi.Sync.SyncFormDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil in place of the map yields a null DTO, mirroring how Serialize writes a null
            // value.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's depth and enforces the security options' maximum
            // nesting depth; the matching decrement is at the end of the method, so any early
            // return added between them must also restore Depth.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The pair count comes from the input and need not be twelve; the loop reads exactly
            // that many pairs, in whatever order they arrive.
            var length = reader.ReadMapHeader();
            // The result is created before any key is read, so properties whose keys are missing
            // keep the values the parameterless constructor gives them.
            var ____result = new global::CoreWebApi.Sync.SyncFormDTO();

            for (int i = 0; i < length; i++)
            {
                // ReadStringSpan returns the key's bytes without the MessagePack string header,
                // which is why the comparisons below use Slice(1) of the stored spans.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // The key's byte length picks the case; for example, a 2-byte key can only be Id,
                // while a 15-byte key is shared by two properties and needs a further test.
                var key = stringKey.Length;

                // Each case confirms the key in full, then reads the value and continues to the
                // next pair; a failed check breaks out of the switch and reaches reader.Skip.
                switch (key)
                {
                    case 2:
                        // Short keys are compared as a single integer that AutomataKeyGen.GetKey
                        // packs from their bytes, rather than by span comparison.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) break;

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 14:
                        // Longer keys are compared byte for byte against the stored span minus its
                        // header byte.
                        if (!stringKey.SequenceEqual(GetSpan_FormTemplateId().Slice(1))) break;

                        ____result.FormTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 13:
                        if (!stringKey.SequenceEqual(GetSpan_FormProfileId().Slice(1))) break;

                        ____result.FormProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 16:
                        if (!stringKey.SequenceEqual(GetSpan_FormTemplateCode().Slice(1))) break;

                        ____result.FormTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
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
                    case 15:
                        // GetKey reads up to eight bytes and advances stringKey past them, so this
                        // first call checks the leading chunk shared by CreatedByTeamId and
                        // CreatedByUserId, and the next call reads only the remaining bytes.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) break;
                        var key15 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // The remaining bytes decide which of the two properties receives the
                        // value.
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

                        // A 15-byte key that matches the shared prefix but neither tail falls
                        // through to the skip below.
                        break;
                    case 4:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1802395986UL) break;

                        ____result.Rank = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                        continue;
                    case 9:
                        if (!stringKey.SequenceEqual(GetSpan_ProcessId().Slice(1))) break;

                        ____result.ProcessId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 5:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364UL) break;

                        ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }

                // Reached only when no case matched, either because of an unknown length or a
                // same-length key with different bytes; Skip discards the whole value so the next
                // iteration starts at a key, letting extra fields pass without error.
                reader.Skip();
            }

            // Undoes the DepthStep made on entry, so nesting depth is counted correctly for the
            // enclosing data.
            reader.Depth--;
            return ____result;
        }
    }
}
