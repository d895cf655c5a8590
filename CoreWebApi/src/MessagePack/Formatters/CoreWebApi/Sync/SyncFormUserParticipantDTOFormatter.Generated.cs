/*
 * Converts SyncFormUserParticipantDTO objects to and from MessagePack maps keyed by property-name
 * strings. Serialize writes a fixed set of eight pairs in a fixed order, each key as a raw
 * pre-encoded span and each value through a formatter from the options' resolver. Deserialize
 * reads pairs in any order. It branches on key length and then on packed key chunks or byte
 * equality against the same spans, and skips values whose keys it does not recognise. The key
 * spans are the only data the two methods share.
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
  /// Holds no per-instance state; the static GetSpan_ methods supply each key both for writing and
  /// for comparison.
  /// </summary>
  public sealed class SyncFormUserParticipantDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormUserParticipantDTO> {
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

      // UserId
    static global::System.ReadOnlySpan<byte> GetSpan_UserId() { return new byte[] { 166, 85, 115, 101, 114, 73, 100}; }

    public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormUserParticipantDTO value, global::MessagePack.MessagePackSerializerOptions options)
    {
      // A null DTO is written as nil, and Deserialize maps nil back to null before touching the
      // depth counter.
      if (value == null)
      {
        writer.WriteNil();
        return;
      }

      var formatterResolver = options.Resolver;
      // Eight must equal the number of key/value pairs written below. A mismatch leaves readers
      // treating a following key or value as part of this map.
      writer.WriteMapHeader(8);
      // The key span is written verbatim, leading byte included, rather than encoded again from a
      // string.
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
      writer.WriteRaw(GetSpan_UserId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
    }

    public global::CoreWebApi.Sync.SyncFormUserParticipantDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // DepthStep increments the reader's depth and checks it against the security limit. It is
      // matched by Depth-- just before returning.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      // A property absent from the map keeps the constructor's value. When a key repeats, the last
      // value read is kept.
      var result = new global::CoreWebApi.Sync.SyncFormUserParticipantDTO();

      for (int i = 0; i < length; i++)
      {
        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
        var keyLength = stringKey.Length;
        switch (keyLength)
        {
          // The one two-byte name is matched with a single chunk. Otherwise goto default skips the
          // value.
          case 2:
            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto default; }

            result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
            continue;
          case 6:
            // FormId and UserId share the length of six, so the packed chunk alone separates them.
            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 110266531606342ul: // FormId
                result.FormId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              case 110266614641493ul: // UserId
                result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 11:
            // Slice(1) removes the leading byte so the comparison covers only the eleven name
            // bytes that were read.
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
            // Fifteen-byte names take two chunks. The first eight bytes must equal the prefix the
            // two CreatedBy keys share. The second GetKey, reading the seven bytes after it,
            // chooses between them.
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
            // Unmatched values are skipped so the next iteration starts exactly at the next key.
            reader.Skip();
            continue;
        }
      }
      reader.Depth--;

      return result;
    }
  }

}
