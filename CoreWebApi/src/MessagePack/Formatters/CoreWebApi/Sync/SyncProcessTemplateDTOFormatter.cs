/*
 * Converts a process template to a thirteen-entry MessagePack map and back. Scalar and string
 * fields go through formatters supplied by the resolver, and the two flags are written and read as
 * raw booleans. The tag list, the form-template collection and the display template are each
 * handed to the formatter the resolver returns for their type, so those nested objects are encoded
 * by their own formatters inside this map. Deserialize accepts keys in any order and leaves any
 * key it never sees at the value the constructor gives.
 */
using System;
using System.Collections.Generic;
using global::CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Formats a process template, with its nested form templates and display template, as a map
    /// keyed by property name.
    /// </summary>
    public sealed class SyncProcessTemplateDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<SyncProcessTemplateDTO>
    {
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, SyncProcessTemplateDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Nil stands for a null template, and Deserialize returns null when it sees one.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Thirteen is the count of key/value pairs below. The count and the writes must change
            // together, or a reader loses its place in the stream.
            writer.WriteMapHeader(13);
            writer.Write("CreatedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.Write("ReceivedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.Write("SyncedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.Write("Id");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.Write("Code");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Code, options);
            writer.Write("Title");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            writer.Write("PublishMessage");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PublishMessage, options);
            writer.Write("SubcategoryId");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubcategoryId, options);
            // Current and IsPublished bypass the resolver: Write(bool) emits a MessagePack true or
            // false directly.
            writer.Write("Current");
            writer.Write(value.Current);
            writer.Write("Tags");
            formatterResolver.GetFormatterWithVerify<ICollection<string>>().Serialize(ref writer, value.Tags, options);
            writer.Write("FormTemplates");
            // FormTemplates and ProcessDisplayTemplate are encoded by whatever formatters the
            // resolver holds for their types, so their nested layout is decided there, not here.
            formatterResolver.GetFormatterWithVerify<ICollection<SyncFormTemplateDTO>>().Serialize(ref writer, value.FormTemplates, options);
            writer.Write("ProcessDisplayTemplate");
            formatterResolver.GetFormatterWithVerify<SyncProcessDisplayTemplateDTO>().Serialize(ref writer, value.ProcessDisplayTemplate, options);
            writer.Write("IsPublished");
            writer.Write(value.IsPublished);
        }

        public SyncProcessTemplateDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this map as one nesting level and throws past the limit in
            // options.Security. Nested formatters that also call DepthStep, as the ones shown here
            // do, add further levels beneath it.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            int length = reader.ReadMapHeader();
            var result = new SyncProcessTemplateDTO();
            for (int i = 0; i < length; i++)
            {
                switch (reader.ReadString())
                {
                    case "CreatedDate":
                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "ReceivedDate":
                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "SyncedDate":
                        result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "Id":
                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "Code":
                        result.Code = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "Title":
                        result.Title = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "PublishMessage":
                        result.PublishMessage = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "SubcategoryId":
                        result.SubcategoryId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "Current":
                        // ReadBoolean accepts only a MessagePack boolean and throws on anything
                        // else, nil included, so a sender cannot write nil for Current or
                        // IsPublished.
                        result.Current = reader.ReadBoolean();
                        break;
                    case "Tags":
                        // A present key always replaces whatever the constructor set with the
                        // formatter's result, so a key that is present wins over the constructor
                        // default.
                        result.Tags = formatterResolver.GetFormatterWithVerify<ICollection<string>>().Deserialize(ref reader, options);
                        break;
                    case "FormTemplates":
                        result.FormTemplates = formatterResolver.GetFormatterWithVerify<ICollection<SyncFormTemplateDTO>>().Deserialize(ref reader, options);
                        break;
                    case "ProcessDisplayTemplate":
                        result.ProcessDisplayTemplate = formatterResolver.GetFormatterWithVerify<SyncProcessDisplayTemplateDTO>().Deserialize(ref reader, options);
                        break;
                    case "IsPublished":
                        result.IsPublished = reader.ReadBoolean();
                        break;
                    default:
                        // Unknown keys, such as ones a newer sender adds, have their value skipped
                        // so the loop stays on key boundaries.
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep, so this template's siblings in a list are checked against the
            // same starting depth.
            reader.Depth--;
            return result;
        }
    }
}
