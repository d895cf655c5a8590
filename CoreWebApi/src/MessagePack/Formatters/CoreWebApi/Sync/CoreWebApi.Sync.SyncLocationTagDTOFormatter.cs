/*
 * Converts a SyncLocationTagDTO to and from a MessagePack map of six named entries. Serialize
 * copies each prebuilt key span raw and then writes the value with the resolver's string or
 * DateTime formatter. Deserialize reads entries in any order, selects the property by key length
 * and key bytes, leaves missing properties at their defaults, and skips unknown keys so that newer
 * or extra fields do not break older readers.
 */
using System;
using System.Buffers;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncLocationTagDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncLocationTagDTO>
    {

        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[] {165, 84, 105, 116, 108, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_LocationId() { return new byte[] {170, 76, 111, 99, 97, 116, 105, 111, 110, 73, 100}; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncLocationTagDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
      // Must match the six key/value pairs below; changing the property set means updating this
      // count, the spans and the cases in Deserialize together.
      writer.WriteMapHeader(6);
      writer.WriteRaw(GetSpan_Id());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
      writer.WriteRaw(GetSpan_Title());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
      writer.WriteRaw(GetSpan_CreatedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
      writer.WriteRaw(GetSpan_ReceivedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
      writer.WriteRaw(GetSpan_SyncedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
      writer.WriteRaw(GetSpan_LocationId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LocationId, options);
    }

    public global::CoreWebApi.Sync.SyncLocationTagDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // Adds one to the reader's depth, checked against the security limit; the Depth-- before
      // returning balances it.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      var ____result = new global::CoreWebApi.Sync.SyncLocationTagDTO();

      for (int i = 0; i < length; i++)
      {
        // Only the key's name bytes come back here, without the header, so the case labels are
        // name lengths rather than encoded lengths.
        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
        switch (stringKey.Length)
        {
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
          case 11:
            // Eleven- and twelve-byte keys each have a single candidate here and are compared as
            // whole byte runs.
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
          case 10:
            {
              // Both ten-byte keys, SyncedDate and LocationId, go through GetKey twice. The first
              // eight bytes choose the branch, and a second call checks the last two bytes, so a
              // key that matches only the prefix still falls through to Skip.
              var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
              if (key == 7008837306717993299UL)
              {
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25972UL)
                {
                  ____result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                  continue;
                }
              }
              else if (key == 7957695015157985100UL)
              {
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25673UL)
                {
                  ____result.LocationId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                  continue;
                }
              }
            }

            break;
        }

        // Reached only when no case consumed the value. Skip moves past it so the next key read
        // stays aligned.
        reader.Skip();
      }

      // Restores the depth raised on entry. An exception thrown earlier leaves the depth
      // unbalanced, but it also ends the deserialization.
      reader.Depth--;
      return ____result;
    }
  }
}
