/*
 * Converts SyncIssueDisplayTemplateDTO to and from a MessagePack map of ten entries keyed by
 * property name. Strings and two booleans are written in place. The list of
 * SyncIssueDisplayFieldIconTemplateDTO values and the four SyncIssueDisplayFieldTemplateDTO
 * headers are handed to formatters obtained from the resolver, so each of those nested values
 * becomes its own map inside this one. Deserialize first dispatches on key length. Where two keys
 * share a length, a second switch on the integer form of their first bytes separates them, and a
 * byte comparison of the rest confirms the match. Unknown keys are skipped, and absent properties
 * keep their constructor defaults.
 */
using System;
using MessagePack;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    public sealed class SyncIssueDisplayTemplateDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO>
    {
	        static ReadOnlySpan<byte> GetSpan_Id() { return new byte[]{162, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_IssueTemplateId() { return new byte[]{175, 73, 115, 115, 117, 101, 84, 101, 109, 112, 108, 97, 116, 101, 73, 100}; }
	        static ReadOnlySpan<byte> GetSpan_Icon() { return new byte[]{164, 73, 99, 111, 110}; }
	        static ReadOnlySpan<byte> GetSpan_IssueDisplayFieldTemplates() { return new byte[]{186, 73, 115, 115, 117, 101, 68, 105, 115, 112, 108, 97, 121, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101, 115}; }
	        static ReadOnlySpan<byte> GetSpan_CustomPositioning() { return new byte[]{177, 67, 117, 115, 116, 111, 109, 80, 111, 115, 105, 116, 105, 111, 110, 105, 110, 103}; }
	        static ReadOnlySpan<byte> GetSpan_PlanViewerPreview() { return new byte[]{177, 80, 108, 97, 110, 86, 105, 101, 119, 101, 114, 80, 114, 101, 118, 105, 101, 119}; }
	        static ReadOnlySpan<byte> GetSpan_TitleIssueHeaderFieldTemplate() { return new byte[]{189, 84, 105, 116, 108, 101, 73, 115, 115, 117, 101, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101}; }
	        /// <summary>
	        /// The two longest keys use a two-byte encoded header, which is why their branches in
	        /// Deserialize use Slice(2) instead of Slice(1).
	        /// </summary>
	        static ReadOnlySpan<byte> GetSpan_SubtitleIssueHeaderFieldTemplate() { return new byte[]{217, 32, 83, 117, 98, 116, 105, 116, 108, 101, 73, 115, 115, 117, 101, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101}; }
	        static ReadOnlySpan<byte> GetSpan_ThumbnailIssueHeaderFieldTemplate() { return new byte[]{217, 33, 84, 104, 117, 109, 98, 110, 97, 105, 108, 73, 115, 115, 117, 101, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101}; }
	        static ReadOnlySpan<byte> GetSpan_LabelIssueHeaderFieldTemplate() { return new byte[]{189, 76, 97, 98, 101, 108, 73, 115, 115, 117, 101, 72, 101, 97, 100, 101, 114, 70, 105, 101, 108, 100, 84, 101, 109, 112, 108, 97, 116, 101}; }

        public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The map count of 10 must match the ten key/value pairs written below.
            writer.WriteMapHeader(10);
            writer.WriteRaw(GetSpan_Id());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Id, options);
            writer.WriteRaw(GetSpan_IssueTemplateId());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.IssueTemplateId, options);
            writer.WriteRaw(GetSpan_Icon());
            formatterResolver.GetFormatterWithVerify<global::System.String>().Serialize(ref writer, value.Icon, options);
            writer.WriteRaw(GetSpan_IssueDisplayFieldTemplates());
            // The list goes through the resolver, which serializes each element as a nested map
            // via the icon template formatter.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO>>().Serialize(ref writer, value.IssueDisplayFieldTemplates, options);
            writer.WriteRaw(GetSpan_CustomPositioning());
            // Both boolean flags are written directly with no formatter lookup.
            writer.Write(value.CustomPositioning);
            writer.WriteRaw(GetSpan_PlanViewerPreview());
            writer.Write(value.PlanViewerPreview);
            writer.WriteRaw(GetSpan_TitleIssueHeaderFieldTemplate());
            // Each header field uses the SyncIssueDisplayFieldTemplateDTO formatter, which writes
            // nil for a null field, so any of the four may be absent.
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Serialize(ref writer, value.TitleIssueHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_SubtitleIssueHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Serialize(ref writer, value.SubtitleIssueHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_ThumbnailIssueHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Serialize(ref writer, value.ThumbnailIssueHeaderFieldTemplate, options);
            writer.WriteRaw(GetSpan_LabelIssueHeaderFieldTemplate());
            formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Serialize(ref writer, value.LabelIssueHeaderFieldTemplate, options);
        }

        public global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this map toward the nesting limit, and nested formatters called
            // below step the depth again for their own maps.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            var result = new global::CoreWebApi.Sync.SyncIssueDisplayTemplateDTO();
            

            for (int i = 0; i < length; i++)
            {
                var span = Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                // Several keys share lengths 17 and 29, so those lengths need a second dispatch,
                // while every other length selects a single key.
                switch (span.Length)
                {
                    case 2:
                        if(Internal.AutomataKeyGen.GetKey(ref span) != 25673UL) goto default;
                        result.Id = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 15:
                        if(!span.SequenceEqual(GetSpan_IssueTemplateId().Slice(1))) goto default;
                        result.IssueTemplateId = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 4:
                        // Only one four-byte key exists here, so one GetKey integer comparison
                        // identifies it.
                        if(Internal.AutomataKeyGen.GetKey(ref span) != 1852793673UL) goto default;
                        result.Icon = formatterResolver.GetFormatterWithVerify<global::System.String>().Deserialize(ref reader, options);
                        continue;
                    case 26:
                        if(!span.SequenceEqual(GetSpan_IssueDisplayFieldTemplates().Slice(1))) goto default;
                        // Reading the list hands each element to the icon template formatter,
                        // which applies its own depth step and key matching.
                        result.IssueDisplayFieldTemplates = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncIssueDisplayFieldIconTemplateDTO>>().Deserialize(ref reader, options);
                        continue;
                    case 17:
                        // GetKey consumes the first eight bytes of span through ref and returns
                        // them as an integer, so the switch separates the two 17-byte keys by that
                        // prefix alone.
                        switch(Internal.AutomataKeyGen.GetKey(ref span))
                        {
                            case 8021031261809374531UL:
                                // The stored key is 18 bytes, one header plus 17, and Slice(9)
                                // skips the header and the eight bytes already consumed, leaving 9
                                // bytes to compare with the 9 remaining in span; a goto default
                                // here lands on the inner default, which skips the value.
                                if(!span.SequenceEqual(GetSpan_CustomPositioning().Slice(9))) goto default;
                                result.CustomPositioning = reader.ReadBoolean();
                                continue;
                            case 8603398483101183056UL:
                                if(!span.SequenceEqual(GetSpan_PlanViewerPreview().Slice(9))) goto default;
                                result.PlanViewerPreview = reader.ReadBoolean();
                                continue;
                            default:
                                reader.Skip();
                                continue;
                        }
                    // Same pattern for the two 29-byte keys: GetKey leaves 21 bytes in span, and
                    // Slice(9) on the 30 stored bytes leaves the matching 21.
                    case 29:
                        switch(Internal.AutomataKeyGen.GetKey(ref span))
                        {
                            case 8319073636643531092UL:
                                if(!span.SequenceEqual(GetSpan_TitleIssueHeaderFieldTemplate().Slice(9))) goto default;
                                result.TitleIssueHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                                continue;
                            case 8319073666589679948UL:
                                if(!span.SequenceEqual(GetSpan_LabelIssueHeaderFieldTemplate().Slice(9))) goto default;
                                result.LabelIssueHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                                continue;
                            default:
                                reader.Skip();
                                continue;
                        }
                    case 32:
                        // Each of these lengths belongs to a single key, so only a full comparison
                        // is needed; Slice(2) removes the two header bytes, leaving 32 bytes here
                        // and 33 in the next branch.
                        if(!span.SequenceEqual(GetSpan_SubtitleIssueHeaderFieldTemplate().Slice(2))) goto default;
                        result.SubtitleIssueHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                        continue;
                    case 33:
                        if(!span.SequenceEqual(GetSpan_ThumbnailIssueHeaderFieldTemplate().Slice(2))) goto default;
                        result.ThumbnailIssueHeaderFieldTemplate = formatterResolver.GetFormatterWithVerify<global::CoreWebApi.Sync.SyncIssueDisplayFieldTemplateDTO>().Deserialize(ref reader, options);
                        continue;
                    default:
                        // An unmatched length means an unknown key, so its value is skipped to
                        // keep the reader on the next entry.
                        reader.Skip();
                        continue;
                }
            }

            // Undoes the DepthStep taken at entry so that sibling values are checked against the
            // correct depth.
            reader.Depth--;
            return result;
        }
    }
}
