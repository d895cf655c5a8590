/*
 * Converts a process user participant to a MessagePack map of eight entries keyed by name and
 * rebuilds it from one. Serialize emits every field in a fixed order through the resolver's
 * formatters. Deserialize accepts the entries in any order and sets the matching properties on a
 * new object. It brackets the read with a depth increment and decrement, so nesting limits hold
 * when the participant sits inside the upsert lists.
 */
using System;
using global::CoreWebApi.Sync;

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    /// <summary>
    /// Formats a process user participant as a map keyed by property name.
    /// </summary>
    public sealed class SyncProcessUserParticipantDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<SyncProcessUserParticipantDTO>
    {
        public void Serialize(ref global::MessagePack.MessagePackWriter writer, SyncProcessUserParticipantDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Nil marks a null participant; reading nil returns null instead of an empty object.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // The resolver from options chooses the formatter for each string and DateTime;
            // GetFormatterWithVerify throws when it has none.
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Eight pairs follow, Id through UserId. The header and the writes must agree, or the
            // next value in the stream is read as part of this map.
            writer.WriteMapHeader(8);
            writer.Write("Id");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            writer.Write("CreatedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.CreatedDate, options);
            writer.Write("ReceivedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.ReceivedDate, options);
            writer.Write("SyncedDate");
            formatterResolver.GetFormatterWithVerify<DateTime>().Serialize(ref writer, value.SyncedDate, options);
            writer.Write("CreatedByUserId");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
            writer.Write("CreatedByTeamId");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
            writer.Write("ProcessId");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProcessId, options);
            writer.Write("UserId");
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserId, options);
        }

        public SyncProcessUserParticipantDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises reader.Depth by one and throws when the maximum depth in options.Security is
            // exceeded.
            options.Security.DepthStep(ref reader);
            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // Throws if the value is a MessagePack array or scalar rather than a map.
            int length = reader.ReadMapHeader();
            var result = new SyncProcessUserParticipantDTO();
            // The loop runs once per pair: a map of Id, UserId and ProcessId sets those three and
            // leaves the dates and creator ids as the constructor left them. Key comparison is
            // exact and case-sensitive, and if a key repeats, the last value stays.
            for (int i = 0; i < length; i++)
            {
                switch (reader.ReadString())
                {
                    case "Id":
                        result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "CreatedDate":
                        result.CreatedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "ReceivedDate":
                        result.ReceivedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "SyncedDate":
                        result.SyncedDate = formatterResolver.GetFormatterWithVerify<DateTime>().Deserialize(ref reader, options);
                        break;
                    case "CreatedByUserId":
                        result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "CreatedByTeamId":
                        result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "ProcessId":
                        result.ProcessId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case "UserId":
                        result.UserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    default:
                        // Discards the value for a key this type does not know, such as TeamId
                        // from a team participant, so reading continues at the next key.
                        reader.Skip();
                        break;
                }
            }

            // Pairs with DepthStep, so the next element in the surrounding list starts at the same
            // depth.
            reader.Depth--;
            return result;
        }
    }
}
