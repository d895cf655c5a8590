/*
 * Converts a SyncPresetDTO to and from a MessagePack map of ten named entries: seven strings and
 * three DateTime values. Serialize writes a header, then each key as raw prebuilt bytes followed
 * by its value from the resolver's formatter. Deserialize reads the same map in any order. It
 * branches first on key length. Short keys are matched as packed integers, and long ones by byte
 * comparison against the same spans Serialize writes. Unknown entries are skipped, and missing
 * ones keep the constructor's values.
 */
using System;
using System.Buffers;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncPresetDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncPresetDTO>
    {

        /// <summary>
        /// Every key span carries its encoded header, so WriteRaw emits a finished key; Deserialize
        /// compares only the bytes after that header.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Key() { return new byte[] {163, 75, 101, 121}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Value() { return new byte[] {165, 86, 97, 108, 117, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_PresetResourceId() { return new byte[] {176, 80, 114, 101, 115, 101, 116, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_PresetImageResourceId() { return new byte[] {181, 80, 114, 101, 115, 101, 116, 73, 109, 97, 103, 101, 82, 101, 115, 111, 117, 114, 99, 101, 73, 100}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_Type() { return new byte[] {164, 84, 121, 112, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ProjectCode() { return new byte[] {171, 80, 114, 111, 106, 101, 99, 116, 67, 111, 100, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
        private static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncPresetDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null preset is written as nil and read back as null, so no map header is written
            // in that case.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
      // Ten is the number of WriteRaw/Serialize pairs that follow; a mismatch would make readers
      // consume the wrong number of entries.
      writer.WriteMapHeader(10);
      writer.WriteRaw(GetSpan_Id());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
      writer.WriteRaw(GetSpan_Key());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Key, options);
      writer.WriteRaw(GetSpan_Value());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
      writer.WriteRaw(GetSpan_PresetResourceId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PresetResourceId, options);
      writer.WriteRaw(GetSpan_PresetImageResourceId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PresetImageResourceId, options);
      writer.WriteRaw(GetSpan_Type());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
      writer.WriteRaw(GetSpan_ProjectCode());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProjectCode, options);
      writer.WriteRaw(GetSpan_CreatedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
      writer.WriteRaw(GetSpan_ReceivedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
      writer.WriteRaw(GetSpan_SyncedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
    }

    public global::CoreWebApi.Sync.SyncPresetDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // DepthStep counts this map toward the nesting limit in options.Security and throws when the
      // limit is exceeded.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      var ____result = new global::CoreWebApi.Sync.SyncPresetDTO();

      for (int i = 0; i < length; i++)
      {
        // The key comes back as raw bytes without its header; matching on bytes avoids allocating
        // a string for each entry.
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
          case 3:
            // Keys of up to eight bytes, such as Id, Key, Type and Value, fit into a single GetKey
            // result, so one integer comparison identifies each.
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7955787UL)
            {
              ____result.Key = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 5:
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435761733974UL)
            {
              ____result.Value = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 16:
            // The resource-id keys are longer than eight bytes and have one candidate per length,
            // so a direct byte comparison against the span minus its header byte is enough.
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_PresetResourceId().Slice(1)))
            {
              ____result.PresetResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 21:
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_PresetImageResourceId().Slice(1)))
            {
              ____result.PresetImageResourceId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 4:
            if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 1701869908UL)
            {
              ____result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
              continue;
            }

            break;
          case 11:
            {
              // ProjectCode and CreatedDate are both eleven bytes. The first GetKey picks between
              // them by their first eight bytes, and the second must match the remaining three
              // bytes, or the entry is skipped.
              var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
              if (key == 4860619185068143184UL)
              {
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6644847UL)
                {
                  ____result.ProjectCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                  continue;
                }
              }
              else if (key == 4928175442774815299UL)
              {
                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 6648929UL)
                {
                  ____result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                  continue;
                }
              }
            }

            break;
          case 12:
            // ReceivedDate and SyncedDate are alone at their lengths, so each is settled by one
            // byte comparison.
            if (global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_ReceivedDate().Slice(1)))
            {
              ____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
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
        }

        // Discards the value of any key no case accepted, keeping the reader positioned at the
        // next key.
        reader.Skip();
      }

      // Balances the DepthStep on entry before the filled instance is returned.
      reader.Depth--;
      return ____result;
    }
  }
}
