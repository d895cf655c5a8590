/*
 * Maps SyncProcessProfileDTO to and from a MessagePack map with string keys. Serialize emits the
 * same 11 pairs in a fixed order. Each key is copied raw from a GetSpan_ helper, and each value is
 * written by a resolved formatter, except Current, which uses the writer's own overload.
 * Deserialize accepts the pairs in any order and any count. It groups keys by byte length, matches
 * them by packed integer or byte comparison, skips values under unknown keys, and leaves missing
 * properties at the constructor's defaults.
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
    /// Keeps no instance state; every call works only on the writer or reader and the options
    /// passed in.
    /// </summary>
    public sealed class SyncProcessProfileDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncProcessProfileDTO>
    {
        #region GetSpan_XX

        /// <summary>
        /// Every span holds an encoded key whose first byte is not key text. Serialize copies the
        /// whole span, while Deserialize compares only Slice(1) with the bytes ReadStringSpan
        /// returns.
        /// </summary>
        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[3] { 162, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_Title() { return new byte[6] { 165, 84, 105, 116, 108, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ProcessTemplateCode() { return new byte[20] { 179, 80, 114, 111, 99, 101, 115, 115, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101 }; }

        static ReadOnlySpan<byte> GetSpan_Code() { return new byte[5] { 164, 67, 111, 100, 101 }; }

        static ReadOnlySpan<byte> GetSpan_Digits() { return new byte[7] { 166, 68, 105, 103, 105, 116, 115 }; }

        static ReadOnlySpan<byte> GetSpan_Current() { return new byte[8] { 167, 67, 117, 114, 114, 101, 110, 116 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 }; }

        static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 }; }

        #endregion

        /// <summary>
        /// A null object becomes nil; any other object becomes a map of exactly 11 entries.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncProcessProfileDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // This number has to match the pairs written below. If a property is added without
            // raising it, the extra pair is read as the start of whatever follows in the stream.
            writer.WriteMapHeader(11);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_ProcessTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessTemplateCode, options);
            writer.WriteRaw(GetSpan_Code());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
            writer.WriteRaw(GetSpan_Digits());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Digits, options);
            writer.WriteRaw(GetSpan_Current());
            // Current goes through the writer's primitive overload, and Deserialize reads it with
            // ReadBoolean, so the two sides must change together if its type changes.
            writer.Write(value.Current);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
        }

        /// <summary>
        /// A nil token yields null. Otherwise a new instance is created and its properties are set
        /// only for keys found in the input.
        /// </summary>
        public global::CoreWebApi.Sync.SyncProcessProfileDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts this map toward the depth limit in the options; the Depth-- before returning
            // undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The loop runs over the count stored in the data, not over 11, so shorter or longer
            // maps still parse. A key that appears twice overwrites the earlier value.
            var length = reader.ReadMapHeader();
            var ______result = new global::CoreWebApi.Sync.SyncProcessProfileDTO();

            for (int i = 0; i < length; i++)
            {
                // Keys are grouped by byte length first; any length without a case goes directly
                // to Skip.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                switch (stringKey.Length)
                {
                    case 2:
                        // GetKey folds the bytes at the front of stringKey into one integer and
                        // advances the span. For keys of 8 bytes or fewer, one integer comparison
                        // settles the match.
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 25673: /* Id */
                                ______result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 4:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 1701080899: /* Code */
                                ______result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 5:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 435611265364: /* Title */
                                ______result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 6:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 126943821785412: /* Digits */
                                ______result.Digits = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                        break;
                    case 7:
                        switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            case 32772479289292099: /* Current */
                                ______result.Current = reader.ReadBoolean();
                                continue;
                        }

                        break;
                    case 10:
                        // Unlike the SyncProcessDTO formatter, only one ten-byte key exists here,
                        // so one SequenceEqual against the span after its first byte decides the
                        // match.
                        if (stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1)))
                        {
                            ______result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 11:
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
                    case 15:
                        // Both fifteen-byte keys begin with the same 8 bytes. This check rejects
                        // anything else early, and the next GetKey reads the last 7 bytes to
                        // choose the property.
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
                    case 19:
                        // Compares all 19 key bytes at once against the span after its first byte.
                        if (stringKey.SequenceEqual(GetSpan_ProcessTemplateCode().Slice(1)))
                        {
                            ______result.ProcessTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Reached when a key's length or content matched no property. Skip consumes the
                // value after it so the loop stays aligned on key/value pairs.
                reader.Skip();
            }

            reader.Depth--;
            return ______result;
        }
    }
}
