/*
 * Converts SyncFormTemplateDTO objects to and from MessagePack maps keyed by property-name
 * strings, including nested collections of page, field and status DTOs. Serialize writes fifteen
 * pairs in a fixed order. Most values go through resolver formatters, while the bool and int
 * fields use the writer directly. Deserialize reads pairs in any order. It groups keys by length,
 * then tells names apart with packed eight-byte chunks from GetKey, sometimes followed by a second
 * chunk or a byte comparison on what is left. Unrecognised keys have their values skipped, and
 * absent properties keep their constructor defaults.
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
  /// Stateless apart from the static key spans. Each span is a leading byte followed by the name's
  /// bytes; Deserialize removes that byte with Slice before comparing.
  /// </summary>
  public sealed class SyncFormTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncFormTemplateDTO> {
      // Id
    static global::System.ReadOnlySpan<byte> GetSpan_Id() { return new byte[] { 162, 73, 100}; }

      // Title
    static global::System.ReadOnlySpan<byte> GetSpan_Title() { return new byte[] { 165, 84, 105, 116, 108, 101}; }

      // Code
    static global::System.ReadOnlySpan<byte> GetSpan_Code() { return new byte[] { 164, 67, 111, 100, 101}; }

      // Description
    static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110}; }

      // CreatedDate
    static global::System.ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] { 171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }

      // ReceivedDate
    static global::System.ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] { 172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }

      // SyncedDate
    static global::System.ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] { 170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }

      // Optional
    static global::System.ReadOnlySpan<byte> GetSpan_Optional() { return new byte[] { 168, 79, 112, 116, 105, 111, 110, 97, 108}; }

      // Sort
    static global::System.ReadOnlySpan<byte> GetSpan_Sort() { return new byte[] { 164, 83, 111, 114, 116}; }

      // ProcessTemplateId
    static global::System.ReadOnlySpan<byte> GetSpan_ProcessTemplateId() { return new byte[] { 177, 80, 114, 111, 99, 101, 115, 115, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }

      // Language
    static global::System.ReadOnlySpan<byte> GetSpan_Language() { return new byte[] { 168, 76, 97, 110, 103, 117, 97, 103, 101}; }

      // Tags
    static global::System.ReadOnlySpan<byte> GetSpan_Tags() { return new byte[] { 164, 84, 97, 103, 115}; }

      // FormPageTemplates
    static global::System.ReadOnlySpan<byte> GetSpan_FormPageTemplates() { return new byte[] { 177, 70, 111, 114, 109, 80, 97, 103, 101, 84, 101, 109, 112, 108, 97, 116, 101, 115}; }

      // FormFieldTemplates
    static global::System.ReadOnlySpan<byte> GetSpan_FormFieldTemplates() { return new byte[] { 178, 70, 111, 114, 109, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101, 115}; }

      // FormStatuses
    static global::System.ReadOnlySpan<byte> GetSpan_FormStatuses() { return new byte[] { 172, 70, 111, 114, 109, 83, 116, 97, 116, 117, 115, 101, 115}; }

    public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncFormTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (value == null)
      {
        writer.WriteNil();
        return;
      }

      var formatterResolver = options.Resolver;
      // The count 15 must match the pairs written below. Any property added to or removed from
      // this list needs the count changed too, or the map is misread.
      writer.WriteMapHeader(15);
      writer.WriteRaw(GetSpan_Id());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
      writer.WriteRaw(GetSpan_Title());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
      writer.WriteRaw(GetSpan_Code());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
      writer.WriteRaw(GetSpan_Description());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
      writer.WriteRaw(GetSpan_CreatedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
      writer.WriteRaw(GetSpan_ReceivedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
      writer.WriteRaw(GetSpan_SyncedDate());
      formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
      writer.WriteRaw(GetSpan_Optional());
      // Optional and Sort bypass the resolver and are written as a plain bool and int. Deserialize
      // reads them back with ReadBoolean and ReadInt32, so a value of another MessagePack type
      // under these keys makes those reads fail.
      writer.Write(value.Optional);
      writer.WriteRaw(GetSpan_Sort());
      writer.Write(value.Sort);
      writer.WriteRaw(GetSpan_ProcessTemplateId());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessTemplateId, options);
      writer.WriteRaw(GetSpan_Language());
      formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Language, options);
      writer.WriteRaw(GetSpan_Tags());
      // The collection properties go through the resolver's ICollection formatters. Each element
      // DTO is then handled by whatever formatter the resolver returns for it.
      formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Serialize(ref writer, value.Tags, options);
      writer.WriteRaw(GetSpan_FormPageTemplates());
      formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormPageTemplateDTO>>().Serialize(ref writer, value.FormPageTemplates, options);
      writer.WriteRaw(GetSpan_FormFieldTemplates());
      formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormFieldTemplateDTO>>().Serialize(ref writer, value.FormFieldTemplates, options);
      writer.WriteRaw(GetSpan_FormStatuses());
      formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormStatusDTO>>().Serialize(ref writer, value.FormStatuses, options);
    }

    public global::CoreWebApi.Sync.SyncFormTemplateDTO Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
    {
      if (reader.TryReadNil())
      {
        return null;
      }

      // Raises the nesting depth against the configured limit before nested collections are read.
      // The Depth-- at the end brings it back down.
      options.Security.DepthStep(ref reader);
      var formatterResolver = options.Resolver;
      var length = reader.ReadMapHeader();
      // Keys missing from the input leave these defaults in place. A repeated key overwrites the
      // earlier value.
      var result = new global::CoreWebApi.Sync.SyncFormTemplateDTO();

      for (int i = 0; i < length; i++)
      {
        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
        var keyLength = stringKey.Length;
        switch (keyLength)
        {
          case 2:
            // The only two-byte name fits in one chunk. A mismatch falls through to default, which
            // skips the value.
            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673ul) { goto default; }

            result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
            continue;
          case 5:
            // Title is the only five-byte name, so one chunk comparison settles it.
            if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435611265364ul) { goto default; }

            result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
            continue;
          case 4:
            // Tags, Sort and Code all have four bytes, so the single chunk picks among them. Any
            // other four-byte key has its value skipped.
            var key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 1936154964ul: // Tags
                result.Tags = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<string>>().Deserialize(ref reader, options);
                continue;
              case 1953656659ul: // Sort
                // Sort is read as a raw int32, mirroring the direct write in Serialize.
                result.Sort = reader.ReadInt32();
                continue;
              case 1701080899ul: // Code
                result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 11:
            // key is the variable declared in the four-byte case, since all switch sections share
            // one scope. GetKey takes the first eight bytes of the eleven, and the matching case
            // checks the remaining three with a second call.
            key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 4928175442774815299ul: // CreatedDate
                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 6648929ul) { goto default; }

                result.CreatedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                continue;
              case 8390322045806929220ul: // Description
                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481ul) { goto default; }

                result.Description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 12:
            // Twelve bytes split into an eight-byte chunk that chooses the candidate and a
            // four-byte chunk that confirms it. For example, FormStatuses is accepted only if both
            // chunks match.
            key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 7234318571485226322ul: // ReceivedDate
                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1702125892ul) { goto default; }

                result.ReceivedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                continue;
              case 8386111882807897926ul: // FormStatuses
                if(global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1936028533ul) { goto default; }

                result.FormStatuses = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormStatusDTO>>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 10:
            // SyncedDate is the only ten-byte name, so a direct byte comparison against the span
            // without its leading byte is used.
            if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SyncedDate().Slice(1))) { goto default; }

            result.SyncedDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
            continue;
          case 8:
            // Optional and Language are exactly eight bytes each, so one chunk identifies them
            // with no further check.
            key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 7809644653626814543ul: // Optional
                result.Optional = reader.ReadBoolean();
                continue;
              case 7306916077306274124ul: // Language
                result.Language = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 17:
            // After the first GetKey has consumed 8 of the 17 name bytes, 9 remain. The stored
            // span is 18 bytes including its leading byte, so Slice(9) skips that byte plus the 8
            // already matched, leaving the same 9 bytes to compare.
            key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
            switch (key)
            {
              case 6085334400804811344ul: // ProcessTemplateId
                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ProcessTemplateId().Slice(9))) { goto default; }

                result.ProcessTemplateId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                continue;
              case 7306915918493413190ul: // FormPageTemplates
                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FormPageTemplates().Slice(9))) { goto default; }

                result.FormPageTemplates = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormPageTemplateDTO>>().Deserialize(ref reader, options);
                continue;
              default:
                reader.Skip();
                continue;
            }

          case 18:
            // FormFieldTemplates is the only 18-byte name, so the whole key is compared with the
            // span minus its leading byte.
            if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_FormFieldTemplates().Slice(1))) { goto default; }

            result.FormFieldTemplates = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::CoreWebApi.Sync.SyncFormFieldTemplateDTO>>().Deserialize(ref reader, options);
            continue;
          default:
            // Skipping the value of an unknown key keeps the reader aligned on the next key for
            // the following pass.
            reader.Skip();
            continue;
        }
      }
      reader.Depth--;

      return result;
    }
  }

}
