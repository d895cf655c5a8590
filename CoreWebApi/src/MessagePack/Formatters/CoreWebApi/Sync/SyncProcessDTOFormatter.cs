/*
 * Converts SyncProcessDTO objects to and from MessagePack maps keyed by property-name strings.
 * Serialize always writes a 16-entry map. Each key is a prebuilt byte span from a GetSpan_ helper,
 * and each value goes through the resolver's formatter or a direct writer call. Deserialize reads
 * whatever map it receives and sorts each key first by byte length, then by packed integer chunks
 * or a byte comparison. It assigns the matching property and skips values under keys it does not
 * recognise. Pairs may therefore arrive in any order, and an absent key leaves its property at
 * whatever the parameterless constructor set.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

using MessagePack;
using System;
using CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System.Buffers;

    /// <summary>
    /// Holds no fields; Serialize and Deserialize take everything they need from their arguments,
    /// so one instance serves any number of calls.
    /// </summary>
    public sealed class SyncProcessDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessDTO>
    {
        #region GetSpan_XX

        /// <summary>
        /// Each GetSpan_ helper returns a complete map key in encoded form, because Serialize
        /// copies it to the output unchanged with WriteRaw. The first byte is not part of the key
        /// text, which is why Deserialize compares against Slice(1) of these spans.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_ProcessTemplateCode() { return new byte[20] { 179, 80, 114, 111, 99, 101, 115, 115, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_LocationId() { return new byte[11] { 170, 76, 111, 99, 97, 116, 105, 111, 110, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_ProcessTemplateId() { return new byte[18] { 177, 80, 114, 111, 99, 101, 115, 115, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_ProcessProfileId() { return new byte[17] { 176, 80, 114, 111, 99, 101, 115, 115, 80, 114, 111, 102, 105, 108, 101, 73, 100 }; }

        /// <summary>
        /// The one-character keys; Deserialize matches them through GetKey rather than through
        /// these spans, so these two are used only when writing.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_X() { return new byte[2] { 161, 88 }; }

        static ReadOnlySpan<byte> GetSpan_Y() { return new byte[2] { 161, 89 }; }

        static ReadOnlySpan<byte> GetSpan_ClientId() { return new byte[9] { 168, 67, 108, 105, 101, 110, 116, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_Number() { return new byte[7] { 166, 78, 117, 109, 98, 101, 114 }; }

        static ReadOnlySpan<byte> GetSpan_ExternalReference() { return new byte[18] { 177, 69, 120, 116, 101, 114, 110, 97, 108, 82, 101, 102, 101, 114, 101, 110, 99, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ControlledByTeamId() { return new byte[19] { 178, 67, 111, 110, 116, 114, 111, 108, 108, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }

        #endregion

        /// <summary>
        /// Writes nil for a null object; otherwise writes exactly 16 key/value pairs in a fixed
        /// order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must equal the number of pairs written below. Adding a property means
            // adding a GetSpan_ helper and a pair here and raising this number, or a reader will
            // take the next bytes of the stream as part of this map.
            writer.WriteMapHeader(16);
            writer.WriteRaw(GetSpan_Id());
            // GetFormatterWithVerify throws when the resolver has no formatter for the type
            // instead of returning null, so a missing string or DateTime formatter fails here on
            // the first call.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_ProcessTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessTemplateCode, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_LocationId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LocationId, options);
            writer.WriteRaw(GetSpan_ProcessTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessTemplateId, options);
            writer.WriteRaw(GetSpan_ProcessProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessProfileId, options);
            writer.WriteRaw(GetSpan_X());
            // X, Y and Number use the writer's primitive overloads rather than a resolved
            // formatter, and Deserialize reads them back with ReadDouble and ReadInt32. Changing
            // one of these property types means changing both sides.
            writer.Write(value.X);
            writer.WriteRaw(GetSpan_Y());
            writer.Write(value.Y);
            writer.WriteRaw(GetSpan_ClientId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ClientId, options);
            writer.WriteRaw(GetSpan_Number());
            writer.Write(value.Number);
            writer.WriteRaw(GetSpan_ExternalReference());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExternalReference, options);
            writer.WriteRaw(GetSpan_ControlledByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ControlledByTeamId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// Returns null when the next token is nil; otherwise builds a new SyncProcessDTO and fills
        /// it from the map entries that follow.
        /// </summary>
        public global::CoreWebApi.Sync.SyncProcessDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and enforces the maximum depth from the
            // options before this object's contents are read; the Depth-- at the end restores it
            // for the caller.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The count comes from the incoming data, not from the 16 that Serialize writes. Maps
            // with fewer, extra or repeated keys are accepted, and a repeated key overwrites the
            // earlier value.
            var length = reader.ReadMapHeader();
            var ______result = new global::CoreWebApi.Sync.SyncProcessDTO();

            for (int i = 0; i < length; i++)
            {
                // ReadStringSpan consumes the key and returns its bytes. Switching on their length
                // narrows the candidates before any content check, and a length with no case goes
                // straight to reader.Skip.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    case 1:
                        // GetKey packs bytes from the front of stringKey into one integer and
                        // advances the span, so a short key is matched with a single integer
                        // comparison.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 88: /* X */
                                ______result.X = reader.ReadDouble();
                                continue;
                            case 89: /* Y */
                                ______result.Y = reader.ReadDouble();
                                continue;
                        }

                        // A key of a handled length but unknown content reaches this break and
                        // falls through to reader.Skip. A match instead uses continue, which jumps
                        // to the next entry without skipping.
                        break;
                    case 2:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 25673: /* Id */
                                ______result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 6:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 125779768603982: /* Number */
                                // ReadInt32 accepts any integer encoding whose value fits in an
                                // Int32.
                                ______result.Number = reader.ReadInt32();
                                continue;
                        }

                        break;
                    case 8:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 7226435094589303875: /* ClientId */
                                ______result.ClientId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    // Two ten-byte keys share this case. The first GetKey consumes 8 bytes and
                    // picks between them, and the second call checks the remaining 2 bytes; if
                    // that tail does not match, the break leads to Skip.
                    case 10:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 7008837306717993299: /* SyncedDate */
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25972)
                                {
                                    ______result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 7957695015157985100: /* LocationId */
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673)
                                {
                                    ______result.LocationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        break;
                    case 11:
                        // With only one key of this length, a single SequenceEqual compares all 11
                        // bytes against the span minus its first byte.
                        if (stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1)))
                        {
                            ______result.CreatedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        if (stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1)))
                        {
                            ______result.ReceivedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    // Both fifteen-byte keys share their first 8 bytes, so this GetKey only
                    // confirms that common chunk. The next call reads the remaining 7 bytes to
                    // tell the two keys apart.
                    case 15:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427)
                        {
                            break;
                        }

                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 28228231805359225: /* CreatedByTeamId */
                                ______result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228253348222329: /* CreatedByUserId */
                                ______result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 16:
                        if (stringKey.SequenceEqual(GetSpan_ProcessProfileId().Slice(1)))
                        {
                            ______result.ProcessProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    // After GetKey consumes 8 bytes, stringKey has 9 left. Slice(9) on an 18-byte
                    // span drops the first byte plus the same 8, so the last 9 bytes are compared:
                    // 17 − 8 = 9 and 18 − 9 = 9.
                    case 17:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 6085334400804811344: /* ProcessTemplateId */
                                if (stringKey.SequenceEqual(GetSpan_ProcessTemplateId().Slice(9)))
                                {
                                    ______result.ProcessTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 7809644666444609605: /* ExternalReference */
                                if (stringKey.SequenceEqual(GetSpan_ExternalReference().Slice(9)))
                                {
                                    ______result.ExternalReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        break;
                    case 18:
                        if (stringKey.SequenceEqual(GetSpan_ControlledByTeamId().Slice(1)))
                        {
                            ______result.ControlledByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 19:
                        if (stringKey.SequenceEqual(GetSpan_ProcessTemplateCode().Slice(1)))
                        {
                            ______result.ProcessTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Only unmatched keys get here. Skip discards the value after the key, including
                // any nested structure, so the next iteration starts on a key.
                reader.Skip();
            }

            // Balances the DepthStep made before the loop.
            reader.Depth--;
            return ______result;
        }
    }
}
