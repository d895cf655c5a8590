/*
 * Converts an object holding 29 string-list properties to and from a MessagePack map whose keys
 * are the property names. Serialize writes either nil or a 29-entry map. It emits each key from a
 * prebuilt byte array and hands each list to the List<string> formatter from the options'
 * resolver. Deserialize reads any number of entries in any order, picks the target property by the
 * key's byte length and then by its bytes, and skips values whose key it does not recognise. The
 * formatter keeps no instance state, and the static key arrays are the only data both directions
 * share. Renaming a key therefore means changing its array, its Serialize line and its Deserialize
 * branch together.
 */
#pragma warning disable CS8019
#pragma warning disable CS1591
#pragma warning disable CS0168
#pragma warning disable CS0219
#pragma warning disable CA1720

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    /// <summary>
    /// Formatter for SyncPullRemoveDTO, written as a MessagePack map keyed by property name. Every
    /// field is a list of strings. Serialize and Deserialize must agree on the key spellings held
    /// in the GetSpan_ byte arrays below.
    /// </summary>
    public sealed class SyncPullRemoveDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncPullRemoveDTO>
    {
        /// <summary>
        /// Each array is a complete MessagePack string: the header first, then the name's bytes.
        /// WriteRaw can then emit a key in one copy, and Deserialize can compare against the name
        /// after slicing off the header. Names up to 31 bytes use a one-byte header, so an 11-byte
        /// name gets 160 + 11 = 171.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingSets() => new byte[] { 171, 68, 114, 97, 119, 105, 110, 103, 83, 101, 116, 115 };
        /// <summary>
        /// Header 168 is 160 + 8, followed by the eight name bytes, nine elements in all. The
        /// 8-byte length is what sends this key to case 8 in Deserialize.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Drawings() => new byte[] { 168, 68, 114, 97, 119, 105, 110, 103, 115 };
        /// <summary>
        /// Header 169 is 160 + 9. Documents, Processes and TeamUsers carry the same header, so all
        /// four names meet in case 9.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Locations() => new byte[] { 169, 76, 111, 99, 97, 116, 105, 111, 110, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_DrillDowns() => new byte[] { 170, 68, 114, 105, 108, 108, 68, 111, 119, 110, 115 };
        /// <summary>
        /// Header 166 is 160 + 6. This is the only 6-byte name, so case 6 holds a single
        /// comparison.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Issues() => new byte[] { 166, 73, 115, 115, 117, 101, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Documents() => new byte[] { 169, 68, 111, 99, 117, 109, 101, 110, 116, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Bundles() => new byte[] { 167, 66, 117, 110, 100, 108, 101, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Processes() => new byte[] { 169, 80, 114, 111, 99, 101, 115, 115, 101, 115 };
        /// <summary>
        /// Header 165 is 160 + 5, the same as Teams, so both are resolved in case 5.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Forms() => new byte[] { 165, 70, 111, 114, 109, 115 };
        /// <summary>
        /// Header 175 is 160 + 15, shared with ProcessProfiles. Both fall into case 15, where only
        /// the packed bytes tell them apart.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_FormSubscribers() => new byte[] { 175, 70, 111, 114, 109, 83, 117, 98, 115, 99, 114, 105, 98, 101, 114, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueSubscribers() => new byte[] { 176, 73, 115, 115, 117, 101, 83, 117, 98, 115, 99, 114, 105, 98, 101, 114, 115 };
        /// <summary>
        /// Header 181 is 160 + 21, shared with IssueTeamParticipants. Both are handled in case 21.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueUserParticipants() => new byte[] { 181, 73, 115, 115, 117, 101, 85, 115, 101, 114, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        /// <summary>
        /// Header 180 is 160 + 20, shared with FormTeamParticipants. Both are handled in case 20.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_FormUserParticipants() => new byte[] { 180, 70, 111, 114, 109, 85, 115, 101, 114, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        /// <summary>
        /// Header 172 is 160 + 12, shared with FormProfiles. Both are handled in case 12.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_LocationTags() => new byte[] { 172, 76, 111, 99, 97, 116, 105, 111, 110, 84, 97, 103, 115 };
        /// <summary>
        /// Header 171 matches DrawingSets, so case 11 must separate the two by their packed bytes.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingTags() => new byte[] { 171, 68, 114, 97, 119, 105, 110, 103, 84, 97, 103, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_FormProfiles() => new byte[] { 172, 70, 111, 114, 109, 80, 114, 111, 102, 105, 108, 101, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessProfiles() => new byte[] { 175, 80, 114, 111, 99, 101, 115, 115, 80, 114, 111, 102, 105, 108, 101, 115 };
        /// <summary>
        /// Header 173 is 160 + 13. No other name has 13 bytes, so case 13 compares against this
        /// array alone.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueProfiles() => new byte[] { 173, 73, 115, 115, 117, 101, 80, 114, 111, 102, 105, 108, 101, 115 };
        /// <summary>
        /// ProcessUserParticipants and ProcessTeamParticipants both carry header 183, 160 + 23.
        /// Both fall into case 23, where the first eight packed bytes and the Slice(9) tail
        /// separate them.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessUserParticipants() => new byte[] { 183, 80, 114, 111, 99, 101, 115, 115, 85, 115, 101, 114, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessTeamParticipants() => new byte[] { 183, 80, 114, 111, 99, 101, 115, 115, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_FormTeamParticipants() => new byte[] { 180, 70, 111, 114, 109, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueTeamParticipants() => new byte[] { 181, 73, 115, 115, 117, 101, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_TeamUsers() => new byte[] { 169, 84, 101, 97, 109, 85, 115, 101, 114, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_Teams() => new byte[] { 165, 84, 101, 97, 109, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_TeamTags() => new byte[] { 168, 84, 101, 97, 109, 84, 97, 103, 115 };
        /// <summary>
        /// Header 178 is 160 + 18. This is the only 18-byte name, so case 18 compares against this
        /// array in full after dropping the header.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_ProcessProfileTags() => new byte[] { 178, 80, 114, 111, 99, 101, 115, 115, 80, 114, 111, 102, 105, 108, 101, 84, 97, 103, 115 };
        /// <summary>
        /// Header 176 is 160 + 16, shared with IssueSubscribers. Both are resolved in case 16.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_IssueProfileTags() => new byte[] { 176, 73, 115, 115, 117, 101, 80, 114, 111, 102, 105, 108, 101, 84, 97, 103, 115 };
        /// <summary>
        /// This name is longer than 31 bytes, so it uses the two-byte str8 form: a marker byte,
        /// then the length. That is why Deserialize slices 2 bytes off this array, but only 1 off
        /// the others.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_InaccessibleFormPercentageCompletes() => new byte[] { 217, 35, 73, 110, 97, 99, 99, 101, 115, 115, 105, 98, 108, 101, 70, 111, 114, 109, 80, 101, 114, 99, 101, 110, 116, 97, 103, 101, 67, 111, 109, 112, 108, 101, 116, 101, 115 };
        /// <summary>
        /// Header 170 is 160 + 10, the same as DrillDowns, so case 10 holds both names.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Dashboards() => new byte[] { 170, 68, 97, 115, 104, 98, 111, 97, 114, 100, 115 };

        /// <summary>
        /// Keys go out in the order of the lines below. Deserialize matches keys by content, so a
        /// reader does not depend on that order, and another writer may use any order.
        /// </summary>
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncPullRemoveDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null object becomes a single nil token rather than a map. Deserialize turns that
            // token back into null through TryReadNil.
            if (value == null)
            {
                writer.WriteNil();
                // Returning here stops the code from reading properties of a null reference.
                return;
            }

            // The resolver is read once and reused for every property. Each GetFormatterWithVerify
            // call below still looks up the List<string> formatter, and throws if the resolver
            // cannot supply one.
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // This count must equal the number of key/value pairs written below, 29 here. If a
            // property is added or removed without updating it, readers will take the wrong number
            // of entries, and the rest of the stream will be misread.
            writer.WriteMapHeader(29);
            // Values are written even when a list is null. The key is always emitted, so readers
            // always see all 29 entries.
            writer.WriteRaw(GetSpan_DrawingSets()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.DrawingSets, options);
            // Each line writes the raw key bytes, header included, and then the list value. The
            // two must stay paired, because a key written without its value would shift every
            // later entry.
            writer.WriteRaw(GetSpan_Drawings()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Drawings, options);
            writer.WriteRaw(GetSpan_Locations()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Locations, options);
            writer.WriteRaw(GetSpan_DrillDowns()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.DrillDowns, options);
            writer.WriteRaw(GetSpan_Issues()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Issues, options);
            writer.WriteRaw(GetSpan_Documents()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Documents, options);
            writer.WriteRaw(GetSpan_Bundles()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Bundles, options);
            writer.WriteRaw(GetSpan_Processes()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Processes, options);
            writer.WriteRaw(GetSpan_Forms()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Forms, options);
            writer.WriteRaw(GetSpan_FormSubscribers()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.FormSubscribers, options);
            writer.WriteRaw(GetSpan_IssueSubscribers()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IssueSubscribers, options);
            // The options object is passed on to each list formatter, so nested values see the
            // same resolver and security settings as this map.
            writer.WriteRaw(GetSpan_IssueUserParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IssueUserParticipants, options);
            writer.WriteRaw(GetSpan_FormUserParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.FormUserParticipants, options);
            writer.WriteRaw(GetSpan_LocationTags()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.LocationTags, options);
            writer.WriteRaw(GetSpan_DrawingTags()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.DrawingTags, options);
            writer.WriteRaw(GetSpan_FormProfiles()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.FormProfiles, options);
            writer.WriteRaw(GetSpan_ProcessProfiles()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.ProcessProfiles, options);
            writer.WriteRaw(GetSpan_IssueProfiles()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IssueProfiles, options);
            writer.WriteRaw(GetSpan_ProcessUserParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.ProcessUserParticipants, options);
            writer.WriteRaw(GetSpan_ProcessTeamParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.ProcessTeamParticipants, options);
            writer.WriteRaw(GetSpan_FormTeamParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.FormTeamParticipants, options);
            writer.WriteRaw(GetSpan_IssueTeamParticipants()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IssueTeamParticipants, options);
            writer.WriteRaw(GetSpan_TeamUsers()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.TeamUsers, options);
            writer.WriteRaw(GetSpan_Teams()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Teams, options);
            writer.WriteRaw(GetSpan_TeamTags()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.TeamTags, options);
            writer.WriteRaw(GetSpan_ProcessProfileTags()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.ProcessProfileTags, options);
            writer.WriteRaw(GetSpan_IssueProfileTags()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.IssueProfileTags, options);
            // This is the only key with a two-byte header. WriteRaw copies all 37 array bytes,
            // marker, length and 35 name bytes, so nothing else is needed to frame it.
            writer.WriteRaw(GetSpan_InaccessibleFormPercentageCompletes()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.InaccessibleFormPercentageCompletes, options);
            // This is the last of the 29 pairs. Adding a property means adding a line here,
            // raising the count given to WriteMapHeader, and adding a branch in Deserialize under
            // the new name's byte length.
            writer.WriteRaw(GetSpan_Dashboards()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.Dashboards, options);
        }

        /// <summary>
        /// Returns null for a nil token. Otherwise it builds a new object, reads exactly as many
        /// key/value pairs as the map header states, and assigns each matched value to its
        /// property. The input need not contain all 29 keys, nor only these keys.
        /// </summary>
        public global::CoreWebApi.Sync.SyncPullRemoveDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // TryReadNil consumes the token only when it is nil. A map header that follows is left
            // unread for ReadMapHeader below.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts nesting depth against the configured security limit. This must be balanced by
            // the Depth-- before returning. Returning early between the two would leave the
            // reader's depth off by one.
            options.Security.DepthStep(ref reader);
            // The same resolver Serialize uses is taken from options, so the list formatters get
            // matching settings in both directions.
            var formatterResolver = options.Resolver;
            // The entry count comes from the input, not from the 29 that Serialize writes. A map
            // with 3 entries runs the loop 3 times and leaves the other 26 properties as
            // constructed.
            var length = reader.ReadMapHeader();
            // Keys missing from the input leave the property at whatever the parameterless
            // constructor sets. An empty map therefore gives a default object, not null.
            var result = new global::CoreWebApi.Sync.SyncPullRemoveDTO();

            // If a key appears twice, the later value overwrites the earlier one. Key order in the
            // input does not matter.
            for (int i = 0; i < length; i++)
            {
                // Reads the next key as raw UTF-8 bytes rather than a string, so keys are compared
                // byte by byte. Matching is therefore case-sensitive: a key that differs only in
                // letter case is skipped.
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // This is a byte length, not a character count. For the ASCII property names used
                // here the two agree.
                var keyLength = stringKey.Length;
                // Assigned only in branches that call GetKey. Cases 13, 18 and 35 compare whole
                // spans and never read it.
                ulong key;
                // Keys are first bucketed by byte length, so each length needs at most a couple of
                // comparisons. A new property must be added under the case for its name's UTF-8
                // length.
                switch (keyLength)
                {
                    // Two 5-byte names share this bucket. Each fits entirely in one packed ulong,
                    // so a single comparison per candidate settles the match.
                    case 5:
                        // GetKey packs up to 8 leading bytes into a ulong and advances stringKey
                        // past them. Any later check in the same branch looks only at the
                        // remaining bytes.
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 495756338516ul)
                        {
                            // A matched branch deserializes the value at once, which leaves the
                            // reader at the start of the next key.
                            result.Teams = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            // continue bypasses the reader.Skip() after the switch. Falling
                            // through to it here would skip the next key instead of a value, and
                            // every later read would be misaligned.
                            continue;
                        }
                        else if (key == 495757455174ul)
                        {
                            result.Forms = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        // A 5-byte key that matches neither constant ends up here, and its value
                        // is skipped.
                        break;

                    // Only one name has six bytes, so one packed comparison is enough.
                    case 6:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 126879599391561ul)
                        {
                            result.Issues = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    case 7:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 32481138537559362ul)
                        {
                            result.Bundles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Both 8-byte names fill the ulong exactly. Nothing is left in stringKey after
                    // GetKey, so no tail check is needed.
                    case 8:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 8315722252203156820ul)
                        {
                            result.TeamTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8315736636216406596ul)
                        {
                            result.Drawings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Four 9-byte names share this case.
                    case 9:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // For 9-byte names, the first 8 bytes are in key, and the single remaining
                        // byte is compared directly.
                        if (key == 7310313499449586256ul && stringKey[0] == 115)
                        {
                            // All four branches test the same final byte, so the choice among them
                            // rests on the packed first eight bytes. The final-byte test only
                            // rejects keys whose ninth byte differs.
                            result.Processes = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 7957695015157985100ul && stringKey[0] == 115)
                        {
                            result.Locations = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8243121503716074836ul && stringKey[0] == 115)
                        {
                            result.TeamUsers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8389754676633104196ul && stringKey[0] == 115)
                        {
                            result.Documents = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        // A 9-byte key whose packed prefix or last byte matches none of the four
                        // falls through to Skip.
                        break;

                    // Within each condition, && short-circuits, so the tail GetKey runs only after
                    // the first eight bytes match. This leaves stringKey unconsumed for the
                    // else-if test, which needs those same remaining bytes. The two
                    // first-eight-byte constants here differ, so a single key cannot satisfy both
                    // prefix tests.
                    case 10:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // The second GetKey call reads the bytes left after the first 8. Both
                        // halves must match, so names that share a prefix are told apart.
                        if (key == 8241991261514588484ul && 29540ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.Dashboards = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8606172645394313796ul && 29550ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.DrillDowns = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Same two-part test for 11-byte names, with three bytes left over for the
                    // tail value.
                    case 11:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 6009893627002712644ul && 7566437ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.DrawingSets = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 6081951221040640580ul && 7563105ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.DrawingTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // 12-byte names leave four bytes for the tail value, which fits easily in the
                    // second packed ulong.
                    case 12:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // This first-8-byte key value also appears in the 9-byte Locations branch.
                        // The length bucket and the tail comparison are what keep the two apart.
                        if (key == 7381244004042698566ul && 1936026729ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            // FormProfiles and LocationTags differ already in their first eight
                            // bytes. For either of them, the tail test only confirms that the key
                            // is the full name.
                            result.FormProfiles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 7957695015157985100ul && 1936154964ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.LocationTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Only one name has this length, so a single full comparison replaces the
                    // two-step packing.
                    case 13:
                        // This compares the whole name at once, without GetKey. Slice(1) drops the
                        // one-byte string header from the stored array.
                        if (stringKey.SequenceEqual(GetSpan_IssueProfiles().Slice(1)))
                        {
                            result.IssueProfiles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        // A 13-byte key with other content is skipped.
                        break;

                    // Fifteen bytes split into eight packed bytes and a seven-byte tail. Both fit
                    // in a ulong, so two GetKey calls cover the whole name.
                    case 15:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 5797104024653099600ul && 32481138620919666ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.ProcessProfiles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8314336863258308422ul && 32495402090066531ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.FormSubscribers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Sixteen bytes split into two full eight-byte halves. The first packed values
                    // already differ between the two names, so the tail call runs for at most one
                    // of them.
                    case 16:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 7094668483219387209ul && 8318822935057032051ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.IssueSubscribers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8030569482247435081ul && 8315722252069661030ul == global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                        {
                            result.IssueProfileTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // This is the only 18-byte name, so a single full comparison decides it. A key
                    // of this length with other bytes is skipped.
                    case 18:
                        if (stringKey.SequenceEqual(GetSpan_ProcessProfileTags().Slice(1)))
                        {
                            result.ProcessProfileTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Worked numbers: the FormTeamParticipants array has 21 elements, so Slice(9)
                    // leaves 12. That equals the 20 − 8 = 12 bytes still in stringKey after
                    // GetKey.
                    case 20:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        // Eight bytes have already been consumed by GetKey. The stored array has a
                        // 1-byte header, so Slice(9) lines up with the remaining tail.
                        if (key == 7881692236162953030ul && stringKey.SequenceEqual(GetSpan_FormTeamParticipants().Slice(9)))
                        {
                            // Only the first eight bytes are compared as a number here.
                            // SequenceEqual checks every remaining byte, so a key must match in
                            // full to be accepted.
                            result.FormTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 8243121503717191494ul && stringKey.SequenceEqual(GetSpan_FormUserParticipants().Slice(9)))
                        {
                            result.FormUserParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // 21-byte names: each array has 22 elements, so Slice(9) leaves 13 bytes,
                    // equal to 21 − 8.
                    case 21:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 7018108389065716553ul && stringKey.SequenceEqual(GetSpan_IssueTeamParticipants().Slice(9)))
                        {
                            result.IssueTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 7310280514403005257ul && stringKey.SequenceEqual(GetSpan_IssueUserParticipants().Slice(9)))
                        {
                            result.IssueUserParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // 23-byte names: each array has 24 elements, so Slice(9) leaves 15 bytes, the
                    // same as 23 − 8.
                    case 23:
                        key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                        if (key == 6085334400804811344ul && stringKey.SequenceEqual(GetSpan_ProcessTeamParticipants().Slice(9)))
                        {
                            result.ProcessTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }
                        else if (key == 6157391994842739280ul && stringKey.SequenceEqual(GetSpan_ProcessUserParticipants().Slice(9)))
                        {
                            // A key whose first eight bytes match but whose tail differs fails
                            // both conditions and is skipped.
                            result.ProcessUserParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    case 35:
                        // The stored key has a two-byte str8 header, so it is sliced by 2 before
                        // comparing the full name.
                        if (stringKey.SequenceEqual(GetSpan_InaccessibleFormPercentageCompletes().Slice(2)))
                        {
                            // This is the only key longer than 31 bytes. A 35-byte key with other
                            // content is skipped like any unknown key.
                            result.InaccessibleFormPercentageCompletes = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    // Every length without a case comes here and goes straight to Skip. That
                    // covers the empty key, 14, 17, 19 and 22 bytes, and lengths from 24 to 34 or
                    // above 35.
                    default:
                        break;
                }

                // Reached for an unknown key, or for a known length whose bytes did not match. The
                // value is skipped so the reader stays aligned on the next key. Extra fields from
                // a newer sender are therefore ignored, not rejected.
                reader.Skip();
            }

            // Undoes the DepthStep above. This is reached only after all entries are read, so an
            // exception partway through leaves Depth raised.
            reader.Depth--;
            // The result is a new object and is never null at this point, even when the map had no
            // entries.
            return result;
        }
    }
}
#pragma warning restore CS8019
#pragma warning restore CS1591
#pragma warning restore CS0168
#pragma warning restore CS0219
#pragma warning restore CA1720
