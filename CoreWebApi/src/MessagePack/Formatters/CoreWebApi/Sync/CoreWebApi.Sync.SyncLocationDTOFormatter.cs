/*
 * Converts a SyncLocationDTO to and from a MessagePack map keyed by property name. Serialize
 * writes a twelve-entry map: each key is copied from a prebuilt byte span, and its value follows.
 * Strings, dates and the nullable client id go through formatters taken from options.Resolver,
 * while the two coordinates are written directly. Deserialize accepts the entries in any order,
 * picks a property by key length and then by key bytes, and skips entries it does not recognize.
 * The same key spans serve both directions, so the keys written always match the ones compared.
 */
using System;
using System.Buffers;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncLocationDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncLocationDTO>
    {

        /// <summary>
        /// Each GetSpan_ method returns a whole encoded key, header byte included, so WriteRaw can
        /// emit it without encoding the name again; Deserialize reuses the longer ones through
        /// Slice(1).
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Y() { return new byte[] {161, 89}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_X() { return new byte[] {161, 88}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[] {165, 84, 105, 116, 108, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_DrawingId() { return new byte[] {169, 68, 114, 97, 119, 105, 110, 103, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ExternalReference() { return new byte[] {177, 69, 120, 116, 101, 114, 110, 97, 108, 82, 101, 102, 101, 114, 101, 110, 99, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ClientId() { return new byte[] {168, 67, 108, 105, 101, 110, 116, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncLocationDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null DTO becomes a single nil token, which Deserialize maps back to null through
            // TryReadNil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
      // This count must equal the number of key/value pairs written below. Adding a property means
      // raising it, adding a span and adding a Deserialize case; otherwise readers lose their
      // place in the stream.
      writer.WriteMapHeader(12);
      writer.WriteRaw(GetSpan_Id());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
      // Y is written before X, and Deserialize does not care because it matches by key, not by
      // position. Both coordinates bypass the resolver, and Deserialize reads them back with
      // ReadDouble.
      writer.WriteRaw(GetSpan_Y());
      writer.Write(value.Y);
      writer.WriteRaw(GetSpan_X());
      writer.Write(value.X);
      writer.WriteRaw(GetSpan_Title());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
      writer.WriteRaw(GetSpan_DrawingId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.DrawingId, options);
      writer.WriteRaw(GetSpan_ExternalReference());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ExternalReference, options);
      writer.WriteRaw(GetSpan_CreatedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
      writer.WriteRaw(GetSpan_ReceivedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
      writer.WriteRaw(GetSpan_SyncedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
      writer.WriteRaw(GetSpan_ClientId());
      formatterResolver.GetFormatterWithVerify<global::System.Nullable<int>>().Serialize(ref writer, value.ClientId, options);
      writer.WriteRaw(GetSpan_CreatedByUserId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
      writer.WriteRaw(GetSpan_CreatedByTeamId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
    }

    public global::CoreWebApi.Sync.SyncLocationDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // DepthStep raises the reader's nesting depth and throws past the configured maximum. The
      // Depth-- before the return undoes it.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      // Properties absent from the map keep their constructor defaults, and a key that appears
      // twice leaves the last value read.
      var ____result = new global::CoreWebApi.Sync.SyncLocationDTO();

      for (int i = 0; i < length; i++)
      {
        // ReadStringSpan yields the key's bytes without the string header. Switching on length
        // first narrows each comparison to keys of that size, so a five-byte key can only be
        // Title.
        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
        switch (stringKey.Length)
        {
          case 1:
            {
              // GetKey packs up to eight bytes of stringKey into a ulong and advances the span
              // past them, so a key of eight bytes or fewer is matched with one integer
              // comparison.
              var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
              if (key == 88UL)
              {
                ____result.X = reader.ReadDouble();
                continue;
              }

              if (key == 89UL)
              {
                ____result.Y = reader.ReadDouble();
                continue;
              }
            }

            // Reaching break instead of continue drops to reader.Skip below, which discards the
            // value of an unmatched key.
            break;
          case 2:
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
            {
              ____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 5:
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435611265364UL)
            {
              ____result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 8:
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7226435094589303875UL)
            {
              ____result.ClientId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<int>>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 9:
            // Keys longer than eight bytes are compared byte by byte. Slice(1) drops the header
            // byte that ReadStringSpan already removed from stringKey.
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_DrawingId().Slice(1)))
            {
              ____result.DrawingId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 10:
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_SyncedDate().Slice(1)))
            {
              ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 11:
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreatedDate().Slice(1)))
            {
              ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 12:
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
            {
              ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 15:
            // The two fifteen-byte keys share their first eight bytes. This call checks that
            // common prefix, and the next GetKey, over the remaining seven bytes, tells the team
            // id from the user id.
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 4784060254698959427UL)
            {
              var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
              if (key == 28228231805359225UL)
              {
                ____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              }

              if (key == 28228253348222329UL)
              {
                ____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              }
            }

            break;
          case 17:
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ExternalReference().Slice(1)))
            {
              ____result.ExternalReference = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
        }

        // Skip consumes the entire value of an unknown key, including any nested map or array, so
        // the next iteration starts on a key.
        reader.Skip();
      }

      reader.Depth--;
      return ____result;
    }
  }
}
