/*
 * Converts SyncPushDTO to and from a MessagePack map. The map's keys are property names, and each
 * value is a list handed to the list formatter that the options' resolver supplies for that
 * element type. Serialize writes the map header, then, for each property, a precomputed key span
 * followed by the list. Deserialize reads the entry count and finds each entry's target property
 * in stages: first by key length, then by 8-byte chunks of the key, then by an exact byte
 * comparison of what is left. Unmatched entries are skipped. Neither method keeps state between
 * calls.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using CoreWebApi;
using System.Runtime.CompilerServices;
using MessagePack.Internal;
using System.Buffers;
using CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Has no fields. Everything each call needs arrives through the writer or reader and the
    /// options parameter.
    /// </summary>
    public sealed class SyncPushDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncPushDTO>
    {
        
      /// <summary>
      /// Each GetSpan method returns one complete encoded map key: a leading MessagePack string
      /// header byte followed by the key's bytes. Serialize emits the whole span with WriteRaw.
      /// Deserialize compares only the part after the header, which is why it uses Slice(1) and
      /// Slice(9). C# backs a ReadOnlySpan&lt;byte&gt; returned from a constant byte array with
      /// static data, so these calls do not allocate. If a key's text changes, its header byte, its
      /// bytes and the matching constants and length case in Deserialize must all change together.
      /// </summary>
      private static ReadOnlySpan<byte> GetSpan_Locations() { return new byte[] { 169, 76, 111, 99, 97, 116, 105, 111, 110, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_LocationTags() { return new byte[] { 172, 76, 111, 99, 97, 116, 105, 111, 110, 84, 97, 103, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_Issues() { return new byte[] { 166, 73, 115, 115, 117, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueFieldHistories() { return new byte[] { 179, 73, 115, 115, 117, 101, 70, 105, 101, 108, 100, 72, 105, 115, 116, 111, 114, 105, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueStatusHistories() { return new byte[] { 180, 73, 115, 115, 117, 101, 83, 116, 97, 116, 117, 115, 72, 105, 115, 116, 111, 114, 105, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueComments() { return new byte[] { 173, 73, 115, 115, 117, 101, 67, 111, 109, 109, 101, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueSubscribers() { return new byte[] { 176, 73, 115, 115, 117, 101, 83, 117, 98, 115, 99, 114, 105, 98, 101, 114, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueAssignees() { return new byte[] { 174, 73, 115, 115, 117, 101, 65, 115, 115, 105, 103, 110, 101, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_Processes() { return new byte[] { 169, 80, 114, 111, 99, 101, 115, 115, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_Forms() { return new byte[] { 165, 70, 111, 114, 109, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormFieldHistories() { return new byte[] { 178, 70, 111, 114, 109, 70, 105, 101, 108, 100, 72, 105, 115, 116, 111, 114, 105, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormStatusHistories() { return new byte[] { 179, 70, 111, 114, 109, 83, 116, 97, 116, 117, 115, 72, 105, 115, 116, 111, 114, 105, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormSubscribers() { return new byte[] { 175, 70, 111, 114, 109, 83, 117, 98, 115, 99, 114, 105, 98, 101, 114, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormComments() { return new byte[] { 172, 70, 111, 114, 109, 67, 111, 109, 109, 101, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormAssignees() { return new byte[] { 173, 70, 111, 114, 109, 65, 115, 115, 105, 103, 110, 101, 101, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueParticipants() { return new byte[] { 177, 73, 115, 115, 117, 101, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormParticipants() { return new byte[] { 176, 70, 111, 114, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_ProcessParticipants() { return new byte[] { 179, 80, 114, 111, 99, 101, 115, 115, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueTeamParticipants() { return new byte[] { 181, 73, 115, 115, 117, 101, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_FormTeamParticipants() { return new byte[] { 180, 70, 111, 114, 109, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_ProcessTeamParticipants() { return new byte[] { 183, 80, 114, 111, 99, 101, 115, 115, 84, 101, 97, 109, 80, 97, 114, 116, 105, 99, 105, 112, 97, 110, 116, 115 }; }
      /// <summary>
      /// Nineteen bytes: the header plus an 18-byte key. That is why the length-18 case in
      /// Deserialize compares the last 10 bytes of the key against Slice(9) of this span.
      /// </summary>
      private static ReadOnlySpan<byte> GetSpan_ProcessControllers() { return new byte[] { 178, 80, 114, 111, 99, 101, 115, 115, 67, 111, 110, 116, 114, 111, 108, 108, 101, 114, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_IssueControllers() { return new byte[] { 176, 73, 115, 115, 117, 101, 67, 111, 110, 116, 114, 111, 108, 108, 101, 114, 115 }; }
      /// <summary>
      /// No other key has this length, so Deserialize's length-10 case compares against this span
      /// directly instead of hashing chunks.
      /// </summary>
      private static ReadOnlySpan<byte> GetSpan_LinkEvents() { return new byte[] { 170, 76, 105, 110, 107, 69, 118, 101, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_LinkedDocuments() { return new byte[] { 175, 76, 105, 110, 107, 101, 100, 68, 111, 99, 117, 109, 101, 110, 116, 115 }; }
      private static ReadOnlySpan<byte> GetSpan_Resources() { return new byte[] { 169, 82, 101, 115, 111, 117, 114, 99, 101, 115 }; }

      /// <summary>
      /// Writes a 26-entry map in a fixed key order. The order does not need to match Deserialize,
      /// which identifies each entry by its key bytes rather than its position.
      /// </summary>
      public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncPushDTO value, global::MessagePack.MessagePackSerializerOptions options)
      {
        // A null DTO becomes a single nil token, and Deserialize maps that token back to null.
        if (value == null)
        {
          writer.WriteNil();
          return;
        }

        // Fetched once and reused for all 26 formatter lookups below.
        IFormatterResolver formatterResolver = options.Resolver;
        // This count must equal the number of key/value pairs written below. Adding or removing a
        // property means changing this number too, or a reader will pair the wrong keys and
        // values.
        writer.WriteMapHeader(26);
        // Each raw key must be followed directly by its value. Two keys in a row, or a key without
        // a value, would break the pairing that the map header promises.
        writer.WriteRaw(GetSpan_Locations());
        // GetFormatterWithVerify throws if the resolver has no formatter for the list type, so a
        // missing registration fails here rather than writing a partial map. The property value is
        // passed to that formatter as it is. This method does no per-element work.
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationDTO>>().Serialize(ref writer, value.Locations, options);
        writer.WriteRaw(GetSpan_LocationTags());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationTagDTO>>().Serialize(ref writer, value.LocationTags, options);
        writer.WriteRaw(GetSpan_Issues());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDTO>>().Serialize(ref writer, value.Issues, options);
        writer.WriteRaw(GetSpan_IssueFieldHistories());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO>>().Serialize(ref writer, value.IssueFieldHistories, options);
        writer.WriteRaw(GetSpan_IssueStatusHistories());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO>>().Serialize(ref writer, value.IssueStatusHistories, options);
        writer.WriteRaw(GetSpan_IssueComments());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueCommentDTO>>().Serialize(ref writer, value.IssueComments, options);
        writer.WriteRaw(GetSpan_IssueSubscribers());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueSubscriberDTO>>().Serialize(ref writer, value.IssueSubscribers, options);
        writer.WriteRaw(GetSpan_IssueAssignees());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueAssigneeDTO>>().Serialize(ref writer, value.IssueAssignees, options);
        writer.WriteRaw(GetSpan_Processes());
        // Keys go out in declaration order here. Deserialize instead groups them by byte length,
        // so the two orders differ without harm.
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessDTO>>().Serialize(ref writer, value.Processes, options);
        writer.WriteRaw(GetSpan_Forms());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormDTO>>().Serialize(ref writer, value.Forms, options);
        writer.WriteRaw(GetSpan_FormFieldHistories());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormFieldHistoryDTO>>().Serialize(ref writer, value.FormFieldHistories, options);
        writer.WriteRaw(GetSpan_FormStatusHistories());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormStatusHistoryDTO>>().Serialize(ref writer, value.FormStatusHistories, options);
        writer.WriteRaw(GetSpan_FormSubscribers());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormSubscriberDTO>>().Serialize(ref writer, value.FormSubscribers, options);
        writer.WriteRaw(GetSpan_FormComments());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormCommentDTO>>().Serialize(ref writer, value.FormComments, options);
        writer.WriteRaw(GetSpan_FormAssignees());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormAssigneeDTO>>().Serialize(ref writer, value.FormAssignees, options);
        writer.WriteRaw(GetSpan_IssueParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueUserParticipantDTO>>().Serialize(ref writer, value.IssueParticipants, options);
        writer.WriteRaw(GetSpan_FormParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormUserParticipantDTO>>().Serialize(ref writer, value.FormParticipants, options);
        writer.WriteRaw(GetSpan_ProcessParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessUserParticipantDTO>>().Serialize(ref writer, value.ProcessParticipants, options);
        writer.WriteRaw(GetSpan_IssueTeamParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO>>().Serialize(ref writer, value.IssueTeamParticipants, options);
        writer.WriteRaw(GetSpan_FormTeamParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormTeamParticipantDTO>>().Serialize(ref writer, value.FormTeamParticipants, options);
        writer.WriteRaw(GetSpan_ProcessTeamParticipants());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessTeamParticipantDTO>>().Serialize(ref writer, value.ProcessTeamParticipants, options);
        writer.WriteRaw(GetSpan_ProcessControllers());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessControllerDTO>>().Serialize(ref writer, value.ProcessControllers, options);
        writer.WriteRaw(GetSpan_IssueControllers());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueControllerDTO>>().Serialize(ref writer, value.IssueControllers, options);
        writer.WriteRaw(GetSpan_LinkEvents());
        // The element type SyncEventDTO does not follow the property-name pattern of the other
        // lists. The formatter is picked by the generic type argument, not by the property name.
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncEventDTO>>().Serialize(ref writer, value.LinkEvents, options);
        writer.WriteRaw(GetSpan_LinkedDocuments());
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncDocumentDTO>>().Serialize(ref writer, value.LinkedDocuments, options);
        writer.WriteRaw(GetSpan_Resources());
        // This is the final pair. MessagePack maps end after the count in their header, so nothing
        // follows it.
        formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncResourceDTO>>().Serialize(ref writer, value.Resources, options);
      }

      /// <summary>
      /// Builds a new SyncPushDTO and fills only the properties whose keys appear in the input.
      /// Properties whose keys are absent keep whatever the parameterless constructor gave them. A
      /// key that appears twice is deserialized twice, and the later value overwrites the earlier
      /// one.
      /// </summary>
      public global::CoreWebApi.Sync.SyncPushDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
      {
        // A nil token consumes the value and yields null, matching what Serialize writes for a
        // null DTO.
        if (reader.TryReadNil())
        {
          return null;
        }

        // DepthStep raises the reader's nesting depth and throws once the depth passes the limit
        // in the security options, which bounds recursion on deeply nested input. The matching
        // decrement is at the end of the method.
        options.Security.DepthStep(ref reader);
        IFormatterResolver formatterResolver = options.Resolver;
        // ReadMapHeader throws if the next token is not a map. The count it returns drives the
        // loop and can differ from 26 when the sender omits keys or adds unknown ones.
        var length = reader.ReadMapHeader();
        // Created before any entry is read, so a map with zero entries still returns a non-null
        // object with all defaults.
        var ____result = new global::CoreWebApi.Sync.SyncPushDTO();

        for (int i = 0; i < length; i++)
        {
          // The span holds only the key's bytes, without the string header. That is why every
          // comparison below skips the header byte of the stored spans.
          var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
          var keyLength = stringKey.Length;
          // Switching on byte length first separates most keys cheaply. Within a length,
          // AutomataKeyGen.GetKey reads the next chunk of up to 8 bytes as a ulong and advances
          // stringKey past it, so repeated calls walk along the key.
          switch (keyLength)
          {
            case 5:
                // A 5-byte key fits in one chunk, so a single ulong comparison identifies the key
                // that fills Forms exactly.
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495757455174UL)
                {
                    ____result.Forms = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormDTO>>().Deserialize(ref reader, options);
                    // Continue jumps to the next map entry and bypasses the Skip at the bottom.
                    // The value has already been consumed by the list formatter.
                    continue;
                }
                // An unmatched key of this length falls out of the switch to reader.Skip, which
                // discards its value.
                break;
            case 6:
                // A 6-byte key also fits in one chunk, so one comparison is exact here too.
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 126879599391561UL)
                {
                    ____result.Issues = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
            case 9:
                // These three 9-byte keys differ within their first 8 bytes. After GetKey consumes
                // those 8, exactly one byte remains in stringKey. For example, 9 bytes come in, 8
                // are consumed, and stringKey.Length drops to 1.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 7305808869231650130UL:
                        // stringKey[0] is the ninth key byte. All three cases test the same value,
                        // but the check is still needed so that a key matching only the first 8
                        // bytes falls through to Skip.
                        if (stringKey[0] == 115)
                        {
                            ____result.Resources = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncResourceDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7310313499449586256UL:
                        if (stringKey[0] == 115)
                        {
                            ____result.Processes = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    // The same first-chunk constant appears again under length 12. The outer
                    // switch on length keeps those two keys apart.
                    case 7957695015157985100UL:
                        if (stringKey[0] == 115)
                        {
                            ____result.Locations = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                // Reached when the first chunk matched none of the three cases. Control falls
                // through to Skip.
                break;
            case 10:
                // Only one key has 10 bytes, so one byte comparison against the LinkEvents span
                // without its header byte is enough.
                if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_LinkEvents().Slice(1)))
                {
                    ____result.LinkEvents = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncEventDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
            case 12:
                // For 12-byte keys, the first GetKey consumes 8 bytes and the nested call reads
                // the remaining 4. Both chunks must match.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 7885080857985314630UL:
                        // This second GetKey call is evaluated only after the first chunk matched,
                        // and it consumes the rest of stringKey.
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1937010277UL)
                        {
                            ____result.FormComments = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormCommentDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7957695015157985100UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1936154964UL)
                        {
                            ____result.LocationTags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncLocationTagDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 13:
                // For 13-byte keys, the two chunks are 8 bytes and then 5.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 7598543721150443334UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495622385255UL)
                        {
                            ____result.FormAssignees = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormAssigneeDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7885595575590286153UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495874631021UL)
                        {
                            ____result.IssueComments = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueCommentDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 14:
                // Only one key has 14 bytes, so the whole key is compared directly against the
                // stored span past its header byte.
                if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueAssignees().Slice(1)))
                {
                    ____result.IssueAssignees = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueAssigneeDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
            case 15:
                // For 15-byte keys, the chunks are 8 bytes and then 7, and both must match.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 8017643623383198028UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32497639818622307UL)
                        {
                            ____result.LinkedDocuments = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncDocumentDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 8314336863258308422UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 32495402090066531UL)
                        {
                            ____result.FormSubscribers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormSubscriberDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 16:
                // For 16-byte keys, the chunks are two full 8-byte reads, which leave stringKey
                // empty. Three keys share this length, and they differ already in the first chunk.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 7094668483219387209UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8318822935057032051UL)
                        {
                            ____result.IssueSubscribers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueSubscriberDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7957653169628214089UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8318822978056843892UL)
                        {
                            ____result.IssueControllers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueControllerDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 8390876053806149446UL:
                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 8319395776436986729UL)
                        {
                            ____result.FormParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormUserParticipantDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 17:
                // A single 17-byte key is compared whole. Slice(1) drops only the header byte of
                // the stored span.
                if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueParticipants().Slice(1)))
                {
                    ____result.IssueParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueUserParticipantDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
            case 18:
                // For 18-byte keys, one GetKey call takes 8 bytes, and the remaining 10 are
                // compared with the stored span from index 9 onward. Index 9 skips the header byte
                // plus the 8 bytes already matched. Trace: the ProcessControllers span has 19
                // bytes, Slice(9) leaves 10, and stringKey also has 10 left.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 4860355302160036432UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessControllers().Slice(9)))
                        {
                            ____result.ProcessControllers = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessControllerDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7810764879948836678UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_FormFieldHistories().Slice(9)))
                        {
                            ____result.FormFieldHistories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormFieldHistoryDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 19:
                // For 19-byte keys, 11 bytes remain after the first chunk. The stored spans have
                // 20 bytes, and Slice(9) leaves 11, so the lengths line up.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 5797104024653099600UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessParticipants().Slice(9)))
                        {
                            ____result.ProcessParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessUserParticipantDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7307449271961482057UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueFieldHistories().Slice(9)))
                        {
                            ____result.IssueFieldHistories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueFieldHistoryDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 8386111882807897926UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_FormStatusHistories().Slice(9)))
                        {
                            ____result.FormStatusHistories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormStatusHistoryDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 20:
                // For 20-byte keys, 12 bytes remain after the first chunk. The stored spans have
                // 21 bytes, and Slice(9) leaves 12 to compare.
                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                {
                    case 7022329414204748617UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueStatusHistories().Slice(9)))
                        {
                            ____result.IssueStatusHistories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueStatusHistoryDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                    case 7881692236162953030UL:
                        if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_FormTeamParticipants().Slice(9)))
                        {
                            ____result.FormTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncFormTeamParticipantDTO>>().Deserialize(ref reader, options);
                            continue;
                        }
                        break;
                }
                break;
            case 21:
                // Only one key has 21 bytes, so it is compared whole against its span minus the
                // header byte.
                if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_IssueTeamParticipants().Slice(1)))
                {
                    ____result.IssueTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueTeamParticipantDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
            case 23:
                // The longest key, at 23 bytes, is also the only key of that length and is
                // compared whole.
                if (MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessTeamParticipants().Slice(1)))
                {
                    ____result.ProcessTeamParticipants = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncProcessTeamParticipantDTO>>().Deserialize(ref reader, options);
                    continue;
                }
                break;
          }

          // Reached only through a break, when no case matched. Skip consumes the whole value,
          // including nested structures, so unknown keys are ignored without losing the reader's
          // place in the stream.
          reader.Skip();
        }

        // Undoes the DepthStep increment, so values read later by the caller are measured from the
        // correct depth. If an exception is thrown earlier, this line is not reached and the depth
        // stays raised.
        reader.Depth--;
        return ____result;
      }

    }

}
