/*
 * Splits a pull into its upsert and remove parts. Each part is written as one value of a two-entry
 * MessagePack map and read back through the formatter the resolver supplies for its type.
 */
using global::CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Formats the pull envelope as a map of its two parts, Upsert and Remove.
    /// </summary>
    public sealed class SyncPullDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<SyncPullDTO>
    {
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, SyncPullDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Two pairs follow. A null Upsert is passed to its formatter as is, and
            // SyncPullUpsertDTOFormatter writes it as nil.
            writer.WriteMapHeader(2);
            writer.Write("Upsert");
            formatterResolver.GetFormatterWithVerify<SyncPullUpsertDTO>().Serialize(ref writer, value.Upsert, options);
            writer.Write("Remove");
            formatterResolver.GetFormatterWithVerify<SyncPullRemoveDTO>().Serialize(ref writer, value.Remove, options);
        }

        public SyncPullDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // This map is the outer nesting level. The upsert formatter steps the depth again, so
            // the upsert's contents count against the limit in options.Security from here.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            int length = reader.ReadMapHeader();
            var result = new SyncPullDTO();
            for (int i = 0; i < length; i++)
            {
                switch (reader.ReadString())
                {
                    case "Upsert":
                        result.Upsert = formatterResolver.GetFormatterWithVerify<SyncPullUpsertDTO>().Deserialize(ref reader, options);
                        break;
                    case "Remove":
                        result.Remove = formatterResolver.GetFormatterWithVerify<SyncPullRemoveDTO>().Deserialize(ref reader, options);
                        break;
                    default:
                        // A key other than Upsert or Remove is skipped, and a part whose key is
                        // missing keeps the constructor's value.
                        reader.Skip();
                        break;
                }
            }

            // Restores the depth raised by DepthStep before returning the envelope.
            reader.Depth--;
            return result;
        }
    }
}
