#pragma warning disable CS8019
#pragma warning disable CS1591
#pragma warning disable CS0168
#pragma warning disable CS0219
#pragma warning disable CA1720

namespace MessagePack.Formatters.CoreWebApi.Sync
{
    using System;
    using System.Buffers;
    using MessagePack;

    public sealed class SyncPullSessionResourcesDTOFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CoreWebApi.Sync.SyncPullSessionResourcesDTO>
    {
        /// <summary>
        /// Each span holds a complete encoded key: a header byte followed by the key bytes. This
        /// lets Serialize write it raw, while Deserialize compares against it with the header byte
        /// sliced off.
        /// </summary>
        private static global::System.ReadOnlySpan<byte> GetSpan_ResourceTypes() => new byte[] { 173, 82, 101, 115, 111, 117, 114, 99, 101, 84, 121, 112, 101, 115 };
        private static global::System.ReadOnlySpan<byte> GetSpan_DeviceExistingResources() => new byte[] { 183, 68, 101, 118, 105, 99, 101, 69, 120, 105, 115, 116, 105, 110, 103, 82, 101, 115, 111, 117, 114, 99, 101, 115 };

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::CoreWebApi.Sync.SyncPullSessionResourcesDTO value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
            // The count 2 must match the number of key/value pairs written below, or readers will
            // misparse everything that follows.
            writer.WriteMapHeader(2);
            writer.WriteRaw(GetSpan_ResourceTypes()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Serialize(ref writer, value.ResourceTypes, options);
            writer.WriteRaw(GetSpan_DeviceExistingResources()); formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncResourceEntity>>().Serialize(ref writer, value.DeviceExistingResources, options);
        }

        public global::CoreWebApi.Sync.SyncPullSessionResourcesDTO Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's depth and enforces the options' nesting limit; the
            // decrement before returning undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadMapHeader();
            // Any property whose key is missing from the map keeps the value the constructor gave
            // it.
            var result = new global::CoreWebApi.Sync.SyncPullSessionResourcesDTO();

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                var keyLength = stringKey.Length;
                // Checking the length first avoids byte comparisons for keys that cannot match.
                // The values 13 and 23 are each span's length minus its header byte.
                switch (keyLength)
                {
                    case 13:
                        if (stringKey.SequenceEqual(GetSpan_ResourceTypes().Slice(1)))
                        {
                            result.ResourceTypes = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    case 23:
                        if (stringKey.SequenceEqual(GetSpan_DeviceExistingResources().Slice(1)))
                        {
                            result.DeviceExistingResources = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::CoreWebApi.Sync.SyncResourceEntity>>().Deserialize(ref reader, options);
                            continue;
                        }

                        break;

                    default:
                        break;
                }

                // This is reached for any key that did not match. Skip consumes that key's value
                // so the next iteration starts at a key.
                reader.Skip();
            }

            reader.Depth--;
            return result;
        }
    }
}
#pragma warning restore CS8019
#pragma warning restore CS1591
#pragma warning restore CS0168
#pragma warning restore CS0219
#pragma warning restore CA1720
