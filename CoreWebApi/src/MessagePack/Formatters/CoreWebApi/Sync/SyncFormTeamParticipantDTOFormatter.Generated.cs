/*
 * Converts SyncFormTeamParticipantDTO objects to and from MessagePack maps whose keys are
 * property-name strings. Serialize writes eight key/value pairs in a fixed order. It emits each
 * pre-encoded key span raw and hands each value to a formatter taken from the options' resolver.
 * Deserialize accepts the pairs in any order. It picks a property first by key length, then by
 * packed key chunks or a byte comparison, and skips keys it does not recognise. Both methods use
 * the same static key spans, whose leading byte Deserialize slices off before comparing.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync {
  using System;
  using System.Buffers;
  using MessagePack;

  /// <summary>
  /// Has no instance fields, so one instance can serve any number of calls. Each GetSpan_ method
  /// supplies a key that Serialize writes raw and that Deserialize compares against.
  /// </summary>
  public sealed class SyncFormTeamParticipantDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormTeamParticipantDTO> {
      // Id
    static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] { 162, 73, 100}; }

      // CreatedDate
    static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }

      // ReceivedDate
    static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }

      // SyncedDate
    static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }

      // CreatedByUserId
    static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }

      // CreatedByTeamId
    static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] { 175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }

      // FormId
    static global::System.ReadOnlySpan<byte> GetSpan_FormId() { return new byte[] { 166, 70, 111, 114, 109, 73, 100}; }

      // TeamId
    static global::System.ReadOnlySpan<byte> GetSpan_TeamId() { return new byte[] { 166, 84, 101, 97, 109, 73, 100}; }

    public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormTeamParticipantDTO value, global::MessagePack.MessagePackSerializerOptions options)
    {
      // A null DTO becomes a MessagePack nil, which Deserialize's TryReadNil check turns back into
      // null.
      if (value == null)
      {
        writer.WriteNil();
        return;
      }

      var formatterResolver = options.Resolver;
      // The count 8 must equal the number of key/value pairs written below. If a property is added
      // or removed without changing it, readers will misparse the stream.
      writer.WriteMapHeader(8);
      // WriteRaw copies the span bytes unchanged, leading byte included, so the key is not encoded
      // again on each call.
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
      writer.WriteRaw(GetSpan_FormId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.FormId, options);
      writer.WriteRaw(GetSpan_TeamId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
    }

    public global::CoreWebApi.Sync.SyncFormTeamParticipantDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // DepthStep raises the reader's nesting depth and enforces the configured limit. The Depth--
      // after the loop undoes it for a normal return.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      // Properties missing from the map keep the values the constructor gives them. A key that
      // appears twice is assigned twice, so the later value wins.
      var result = new global::CoreWebApi.Sync.SyncFormTeamParticipantDTO();

      // Each pass reads exactly one key and then one value, for the number of pairs declared in
      // the map header.
      for (int i = 0; i < length; i++)
      {
        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
        var keyLength = stringKey.Length;
        switch (keyLength)
        {
          case 2:
            // A two-byte key fits in one GetKey chunk. On a mismatch, goto default skips the
            // value.
            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto default; }

            result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
            continue;
          case 6:
            // TeamId and FormId are both six bytes long, so the single packed chunk is what tells
            // them apart.
            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 110266530489684ul: // TeamId
                result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              case 110266531606342ul: // FormId
                result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 11:
            // Slice(1) drops the span's leading byte, leaving only the 11 name bytes that
            // ReadStringSpan returned.
            if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreatedDate().Slice(1))) { goto default; }

            result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
            continue;
          case 12:
            if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ReceivedDate().Slice(1))) { goto default; }

            result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
            continue;
          case 10:
            if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto default; }

            result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
            continue;
          case 15:
            // Fifteen bytes take two GetKey calls, because each call consumes a chunk of the span
            // through ref. The first chunk must match the prefix shared by both CreatedBy keys.
            // The second chunk reads the remaining seven bytes and decides which of the two it is.
            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427ul) { goto default; }
            var key2 = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key2)
            {
              case 28228231805359225ul: // CreatedByTeamId
                result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              case 28228253348222329ul: // CreatedByUserId
                result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          default:
            // Skipping the unmatched value keeps the reader positioned at the next key. Without
            // it, the next pass would read a value as if it were a key.
            reader.Skip();
            continue;
        }
      }
      reader.Depth--;

      return result;
    }
  }

}
