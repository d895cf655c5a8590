/*
 * Three formatters convert sync DTOs to and from MessagePack maps whose keys are property-name
 * strings. Serialize writes nil for a null object; otherwise it writes a map header with a fixed
 * entry count, then each pre-encoded key followed by its value. Deserialize returns null on nil;
 * otherwise it raises the reader's depth, reads each key, and narrows the match first by key
 * length and then by a packed integer or a byte-by-byte comparison. Unknown keys are skipped
 * together with their values, and the depth is lowered again before returning. The formatters
 * share no state except their static key spans.
 */
namespace MessagePack.Formatters.CoreWebApi.Sync {
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// Maps a SyncIssueStatusDTO to a 15-entry string-keyed map and back; the key spans below are
    /// the only place the key text lives, so renaming a property means changing its span, the count
    /// in Serialize and the matching length case in Deserialize together.
    /// </summary>
    public sealed class SyncIssueStatusDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueStatusDTO>
    {
        
        /// <summary>
        /// Each span holds one key encoded as a complete MessagePack string, header byte first;
        /// Serialize copies it verbatim, and Deserialize compares against Slice(1), which drops
        /// that header so only the key text is matched against what ReadStringSpan returns.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() => new byte[] { 165, 84, 105, 116, 108, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Sort() => new byte[] { 164, 83, 111, 114, 116 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueTemplateId() => new byte[] { 175, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IsDraft() => new byte[] { 167, 73, 115, 68, 114, 97, 102, 116 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IsInitial() => new byte[] { 169, 73, 115, 73, 110, 105, 116, 105, 97, 108 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IsTerminal() => new byte[] { 170, 73, 115, 84, 101, 114, 109, 105, 110, 97, 108 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IsPassed() => new byte[] { 168, 73, 115, 80, 97, 115, 115, 101, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Color() => new byte[] { 165, 67, 111, 108, 111, 114 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ConditionalEditing() => new byte[] { 178, 67, 111, 110, 100, 105, 116, 105, 111, 110, 97, 108, 69, 100, 105, 116, 105, 110, 103 };
        private static global::System.ReadOnlySpan<byte> GetSpan_EditableIssueFieldTags() => new byte[] { 182, 69, 100, 105, 116, 97, 98, 108, 101, 73, 115, 115, 117, 101, 70, 105, 101, 108, 100, 84, 97, 103, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Tags() => new byte[] { 164, 84, 97, 103, 115 };
        
        /// <summary>
        /// Writes the DTO as a map in a fixed key order; readers built from the Deserialize below
        /// do not depend on that order.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueStatusDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The entry count must equal the number of key/value pairs written below; if a pair is
            // added or removed without updating it, the map is malformed and a reader would treat
            // a value as the next key or stop early.
            writer.WriteMapHeader(15);
            // WriteRaw does no encoding, which works only because each span already carries its
            // own string header.
            writer.WriteRaw(GetSpan_Id());
            // Strings go through the resolver's formatter rather than the writer directly, so the
            // options decide how each value, including a null one, is written.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_Title());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.WriteRaw(GetSpan_Sort());
            // Sort is written with the writer's integer overload; Deserialize reads it back with
            // ReadInt32.
            writer.Write(value.Sort);
            writer.WriteRaw(GetSpan_CreatedDate());
            // DateTime values use the resolver, so whichever DateTime formatter the options supply
            // decides their wire form, and Deserialize must be given the same options to read them
            // back.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_IssueTemplateId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueTemplateId, options);
            writer.WriteRaw(GetSpan_IsDraft());
            // The four flags and ConditionalEditing are written as plain MessagePack booleans and
            // read back with ReadBoolean.
            writer.Write(value.IsDraft);
            writer.WriteRaw(GetSpan_IsInitial());
            writer.Write(value.IsInitial);
            writer.WriteRaw(GetSpan_IsTerminal());
            writer.Write(value.IsTerminal);
            writer.WriteRaw(GetSpan_IsPassed());
            writer.Write(value.IsPassed);
            writer.WriteRaw(GetSpan_Color());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Color, options);
            writer.WriteRaw(GetSpan_ConditionalEditing());
            writer.Write(value.ConditionalEditing);
            writer.WriteRaw(GetSpan_EditableIssueFieldTags());
            // Both string lists go through the resolver's List<string> formatter, which also
            // handles the nested array and its elements.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.EditableIssueFieldTags, options);
            writer.WriteRaw(GetSpan_Tags());
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Tags, options);
        }

        /// <summary>
        /// Builds a SyncIssueStatusDTO from a map, accepting keys in any order and ignoring keys it
        /// does not know.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueStatusDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil value stands for a null DTO, so nothing else is read and no depth step is
            // taken.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and enforces the security options' nesting limit; the
            // Depth-- before the return undoes it, so every path that gets past this line must
            // reach that decrement.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The entry count read here drives the loop, so each iteration must consume exactly
            // one key and one value.
            var length = reader.ReadMapHeader();
            // Properties whose keys are absent keep whatever the parameterless constructor leaves;
            // if a key appears twice, the later value overwrites the earlier one.
            var ____result = new global::CoreWebApi.Sync.SyncIssueStatusDTO();

            for (int i = 0; i < length; i++)
            {
                // Yields the key's bytes without the string header; AutomataKeyGen.GetKey takes
                // this span by ref and advances it as it consumes bytes.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                
                // Switching on length first means each case only has to tell apart keys of that
                // exact length, for example the two five-byte keys Title and Color.
                switch (stringKey.Length)
                {
                    // The FAIL label is the landing point for every mismatch: the key is already
                    // consumed, so Skip discards its value, and without it the value would be
                    // misread as the next key.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        // GetKey packs the key's bytes into one integer, and a single comparison
                        // against the constant for the only two-byte key confirms the match.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 5:
                        // Title and Color share length five, so the packed integer picks between
                        // them, and anything else falls to FAIL.
                        switch(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 435611265364UL:
                                ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 491495649091UL:
                                ____result.Color = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 4:
                        // Sort and Tags are the two four-byte keys and are distinguished by their
                        // packed integers.
                        switch(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 1953656659UL:
                                // ReadInt32 accepts any integer encoding whose value fits in an
                                // int and throws otherwise.
                                ____result.Sort = reader.ReadInt32();
                                continue;
                            case 1936154964UL:
                                ____result.Tags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 11:
                        // Keys longer than eight bytes that have no rival of the same length are
                        // checked byte by byte against their span with the header byte sliced off.
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }

                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }

                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        // For ten-byte keys the first GetKey consumes eight bytes and picks
                        // between SyncedDate and IsTerminal; the second call consumes the
                        // remaining two, and that tail must also match, so a key sharing only the
                        // first eight bytes still goes to FAIL.
                        switch(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 7008837306717993299UL:
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25972UL) { goto FAIL; }

                                ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            case 7956010554820424521UL:
                                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 27745UL) { goto FAIL; }
 
                                ____result.IsTerminal = reader.ReadBoolean();
                                continue;
                        }

                    // Only one fifteen-byte key exists in this type, so a direct byte comparison
                    // suffices.
                    case 15:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IssueTemplateId().Slice(1))) { goto FAIL; }

                        ____result.IssueTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 7:
                        // A seven-byte key fits in one packed integer, so a single GetKey check
                        // settles IsDraft.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 32763666013385545UL) { goto FAIL; }
 
                        ____result.IsDraft = reader.ReadBoolean();
                        continue;
                    case 9:
                        // IsInitial is the only nine-byte key; it is compared in full because nine
                        // bytes exceed one packed integer.
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IsInitial().Slice(1))) { goto FAIL; }

                        ____result.IsInitial = reader.ReadBoolean();
                        continue;
                    case 8:
                        // Exactly eight bytes fill one packed integer, so one comparison decides
                        // IsPassed.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7234315315831665481UL) { goto FAIL; }
 
                        ____result.IsPassed = reader.ReadBoolean();
                        continue;
                    case 18:
                        // ConditionalEditing is the only eighteen-byte key and is compared in
                        // full.
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ConditionalEditing().Slice(1))) { goto FAIL; }

                        ____result.ConditionalEditing = reader.ReadBoolean();
                        continue;
                    case 22:
                        // EditableIssueFieldTags is the only twenty-two-byte key and is compared
                        // in full before its list is read through the resolver.
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_EditableIssueFieldTags().Slice(1))) { goto FAIL; }

                        ____result.EditableIssueFieldTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // This balances the DepthStep above so that a parent formatter sees the depth it had
            // before this object.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Maps a SyncIssueStatusHistoryDTO to a nine-entry string-keyed map and back, using the same
    /// key spans, nil handling, depth bookkeeping and skip-on-unknown scheme as the status
    /// formatter.
    /// </summary>
    public sealed class SyncIssueStatusHistoryDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO>
    {
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueStatusId() => new byte[] { 173, 73, 115, 115, 117, 101, 83, 116, 97, 116, 117, 115, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Note() => new byte[] { 164, 78, 111, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueId() => new byte[] { 167, 73, 115, 115, 117, 101, 73, 100 };
        
        /// <summary>
        /// Writes nine key/value pairs; all of them are strings or DateTimes routed through the
        /// resolver.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must stay equal to the nine pairs written below.
            writer.WriteMapHeader(9);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_IssueStatusId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueStatusId, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_Note());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Note, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_IssueId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
        }

        /// <summary>
        /// Reads a history DTO, matching keys by length first and leaving absent properties at
        /// their constructor values.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth that the decrement before the return lowers again.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO();

            for (int i = 0; i < length; i++)
            {
                // Reads the key text without its header; each case below either assigns one
                // property or jumps to FAIL.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                
                switch (stringKey.Length)
                {
                    // Any unmatched key has its value skipped so the next iteration starts on a
                    // key.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 13:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_IssueStatusId().Slice(1))) { goto FAIL; }
                        
                        ____result.IssueStatusId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    // In this type only SyncedDate has ten bytes, so one byte comparison replaces
                    // the two-part packed check the status formatter needs.
                    case 10:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Note is the only four-byte key here and is confirmed with one packed
                        // comparison.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1702129486UL) { goto FAIL; }
                        
                        ____result.Note = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // CreatedByUserId and CreatedByTeamId are both fifteen bytes and share
                        // their first eight; this first GetKey checks that shared prefix and
                        // consumes it, and the second switch then tells the two apart by their
                        // remaining seven bytes.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) { goto FAIL; }

                        switch(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 28228253348222329UL:
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228231805359225UL:
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 7:
                        // IssueId is the only seven-byte key and fits in one packed integer.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228197782090569UL) { goto FAIL; }
                        
                        ____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Undoes the DepthStep taken after the nil check.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Maps a SyncIssueSubscriberDTO to an eight-entry string-keyed map and back; its keys match
    /// the history formatter's, except that IssueStatusId and Note are absent and UserId is added.
    /// </summary>
    public sealed class SyncIssueSubscriberDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueSubscriberDTO>
    {
        
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() => new byte[] { 162, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() => new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() => new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() => new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() => new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_UserId() => new byte[] { 166, 85, 115, 101, 114, 73, 100 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueId() => new byte[] { 167, 73, 115, 115, 117, 101, 73, 100 };
        
        /// <summary>
        /// Writes eight pairs; each value is a string or DateTime written through the resolver's
        /// formatter.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueSubscriberDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must match the eight pairs below, or the map that results is malformed.
            writer.WriteMapHeader(8);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_CreatedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.WriteRaw(GetSpan_ReceivedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.WriteRaw(GetSpan_SyncedDate());
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.WriteRaw(GetSpan_CreatedByUserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.WriteRaw(GetSpan_CreatedByTeamId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.WriteRaw(GetSpan_UserId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
            writer.WriteRaw(GetSpan_IssueId());
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
        }

        /// <summary>
        /// Reads a subscriber DTO; keys may come in any order and unknown ones are skipped along
        /// with their values.
        /// </summary>
        public global::CoreWebApi.Sync.SyncIssueSubscriberDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Paired with the Depth-- before the return, keeping nesting depth consistent for any
            // enclosing formatter.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var ____result = new global::CoreWebApi.Sync.SyncIssueSubscriberDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                
                // Each key length in this type has either one candidate or, for fifteen bytes, two
                // candidates that share a prefix.
                switch (stringKey.Length)
                {
                    // The value of an unrecognised key is discarded so the reader stays aligned on
                    // key/value pairs.
                    default:
                    FAIL:
                        reader.Skip();
                        continue;
                    case 2:
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673UL) { goto FAIL; }

                        ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 11:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 12:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 10:
                        if(!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1))) { goto FAIL; }
                        
                        ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        // The shared eight-byte prefix of the two fifteen-byte keys is checked and
                        // consumed first; the switch below then picks the user or team id by the
                        // packed last seven bytes.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427UL) { goto FAIL; }

                        switch(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            default: goto FAIL;
                            case 28228253348222329UL:
                                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                            case 28228231805359225UL:
                                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                continue;
                        }

                    case 6:
                        // UserId is the only six-byte key, so one packed comparison is enough.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266614641493UL) { goto FAIL; }
                        
                        ____result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                    case 7:
                        // IssueId is the only seven-byte key here.
                        if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228197782090569UL) { goto FAIL; }
                        
                        ____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        continue;
                }
            }

            // Restores the depth raised by DepthStep before handing the finished object back.
            reader.Depth--;
            return ____result;
        }
    }
}
