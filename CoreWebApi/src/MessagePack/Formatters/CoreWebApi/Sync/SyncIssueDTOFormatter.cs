/*
 * Converts CoreWebApi.Sync.SyncIssueDTO objects to and from a MessagePack map keyed by strings,
 * and switches off two unused-variable warnings for the body. Serialize writes all sixteen
 * properties in a fixed order. Each property is preceded by a pre-encoded key from the GetSpan_
 * helpers, and strings and DateTime values are handed to formatters from options.Resolver.
 * Deserialize accepts the keys in any order: it reads each key, picks a branch by key length,
 * confirms the key by packed 8-byte chunks or by a byte comparison against the same spans, and
 * skips values it cannot match.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using MessagePack;

    /// <summary>
    /// Keeps no per-call state in fields; all key data comes from the static span helpers, which
    /// both Serialize and Deserialize read.
    /// </summary>
    public sealed class SyncIssueDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueDTO>
    {
        /// <summary>
        /// Each helper returns one key as it appears on the wire: a leading header byte followed by
        /// the name's bytes. The array is therefore one longer than the key length Deserialize
        /// switches on; for example, these 3 bytes match the case for 2-byte keys.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[3] { 162, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_X() => new byte[2] { 161, 88 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Y() => new byte[2] { 161, 89 };
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingId() => new byte[10] { 169, 68, 114, 97, 119, 105, 110, 103, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_LocationId() => new byte[11] { 170, 76, 111, 99, 97, 116, 105, 111, 110, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[12] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[13] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[11] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ClientId() => new byte[9] { 168, 67, 108, 105, 101, 110, 116, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Number() => new byte[7] { 166, 78, 117, 109, 98, 101, 114 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueTemplateId() => new byte[16] { 175, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueTemplateCode() => new byte[18] { 177, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 67, 111, 100, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueProfileId() => new byte[15] { 174, 73, 115, 115, 117, 101, 80, 114, 111, 102, 105, 108, 101, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[16] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ControlledByTeamId() => new byte[19] { 178, 67, 111, 110, 116, 114, 111, 108, 108, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null object is written as Nil, which Deserialize turns back into null through
            // TryReadNil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must equal the number of key/value pairs written below, which is sixteen.
            // Adding or removing a property without changing it makes readers pair keys and values
            // wrongly.
            writer.WriteMapHeader(16);
            // WriteRaw emits the whole span, header byte included, so the key goes out as an
            // already-encoded string with no per-call string encoding.
            writer.WriteRaw(GetSpan_Id());
            // Strings use the resolver's formatter, fetched on each use; GetFormatterWithVerify
            // throws if the resolver has no formatter for the type.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_X());
            // X, Y and Number go straight to the writer's overload for their type. Deserialize
            // reads X and Y with ReadDouble and Number with ReadInt32, so these calls and those
            // reads must stay in step.
            writer.Write(value.X);
            writer.WriteRaw(GetSpan_Y());
            writer.Write(value.Y);
            writer.WriteRaw(GetSpan_DrawingId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DrawingId, options);
            writer.WriteRaw(GetSpan_LocationId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LocationId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            // The three DateTime values use the resolver's formatter, so the options decide their
            // encoding; Deserialize asks for the same formatter type.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_ClientId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ClientId, options);
            writer.WriteRaw(GetSpan_Number());
            writer.Write(value.Number);
            writer.WriteRaw(GetSpan_IssueTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateId, options);
            writer.WriteRaw(GetSpan_IssueTemplateCode());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateCode, options);
            writer.WriteRaw(GetSpan_IssueProfileId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueProfileId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_ControlledByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ControlledByTeamId, options);
        }

        public global::CoreWebApi.Sync.SyncIssueDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A Nil token is consumed and yields null, mirroring the null branch of Serialize.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the reader's nesting depth and checks it against the security options' limit;
            // the Depth decrement before the return undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The loop runs for the pair count found in the stream, not for sixteen. Properties
            // whose keys are absent keep whatever the constructor gave them, and a repeated key
            // overwrites the earlier value.
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueDTO();

            for (int i = 0; i < length; i++)
            {
                // Returns the key's bytes without the header byte, which is why the comparisons
                // below slice one byte off each helper's span.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Switching on length first limits each case to the few properties whose keys have
                // that length, so at most a handful of comparisons run per key.
                switch (stringKey.Length)
                {
                    case 2:
                        // GetKey packs up to 8 bytes of the span into one number and advances the
                        // span past them, so for a 2-byte key a single call consumes the whole
                        // key.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673)
                        {
                            ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            // Continue jumps past reader.Skip because the value has just been
                            // consumed; a failed match breaks out to Skip instead.
                            continue;
                        }

                        break;
                    case 1:
                        // X and Y share this one-byte case and differ only in the packed value.
                        // The variable declared here belongs to the whole switch block, so later
                        // cases assign it rather than declare it.
                        var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 88)
                        {
                            ____result.X = reader.ReadDouble();
                            continue;
                        }
                        else if (key == 89)
                        {
                            ____result.Y = reader.ReadDouble();
                            continue;
                        }

                        break;
                    case 9:
                        // Keys compared with SequenceEqual are checked byte for byte against the
                        // helper's span with its header byte sliced off.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DrawingId().Slice(1)))
                        {
                            ____result.DrawingId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 10:
                        // For a 10-byte key, this call consumes the first 8 bytes, leaving 2. That
                        // first value chooses between SyncedDate and LocationId, and the second
                        // GetKey call, over the last 2 bytes, confirms the match.
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 7008837306717993299)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25972)
                            {
                                ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            }
                        }
                        else if (key == 7957695015157985100)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673)
                            {
                                ____result.LocationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }

                        break;
                    case 11:
                        // At 11 bytes only CreatedDate is a candidate, so a single comparison
                        // decides it.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1)))
                        {
                            ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 12:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1)))
                        {
                            ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 15:
                        // For a 15-byte key, the first 8 bytes separate IssueTemplateId from the
                        // two CreatedBy properties. The remaining 7 bytes are then read in one
                        // further call.
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 4784060254698959427)
                        {
                            // The second chunk is kept in a variable because two different values
                            // must be tested against it: one selects CreatedByTeamId and the other
                            // selects CreatedByUserId.
                            var stringKey_4 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                            if (stringKey_4 == 28228231805359225)
                            {
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                            else if (stringKey_4 == 28228253348222329)
                            {
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }
                        else if (key == 7882799517520851785)
                        {
                            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 28228197764131952)
                            {
                                ____result.IssueTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            }
                        }

                        break;
                    case 8:
                        // An 8-byte key fits exactly into one GetKey call, so one comparison
                        // settles ClientId.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7226435094589303875)
                        {
                            ____result.ClientId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 6:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 125779768603982)
                        {
                            // Number is read as a 32-bit integer, matching the writer overload
                            // used for it in Serialize.
                            ____result.Number = reader.ReadInt32();
                            continue;
                        }

                        break;
                    case 17:
                        // The longest key, at 18 bytes, goes through the same sliced byte
                        // comparison.
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueTemplateCode().Slice(1)))
                        {
                            ____result.IssueTemplateCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 14:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueProfileId().Slice(1)))
                        {
                            ____result.IssueProfileId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                    case 18:
                        if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ControlledByTeamId().Slice(1)))
                        {
                            ____result.ControlledByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;
                }

                // Reached for any key length not listed and for any key that fails its comparison.
                // Skip discards one whole value, nested contents included, so the next loop pass
                // starts on a key.
                reader.Skip();
            }

            // Undoes the earlier DepthStep so a containing formatter sees its own depth again;
            // this runs only when the loop finishes without an exception.
            reader.Depth--;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
