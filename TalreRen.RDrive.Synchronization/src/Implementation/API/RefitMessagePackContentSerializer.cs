/*
 * Lets Refit send and receive bodies as MessagePack: outgoing objects are serialized to a byte
 * array wrapped in StreamContent, and responses are deserialized from the content stream. Both
 * directions use the options given at construction.
 */
using System.Buffers;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MessagePack;
using Refit;

namespace TalreRen.RDrive.Synchronization.Implementation.API
{
    /// <summary>
    /// A Refit content serializer based on MessagePack.
    /// </summary>
    internal class RefitMessagePackContentSerializer : IHttpContentSerializer
    {
        /// <summary>
        /// May be null, in which case MessagePackSerializer falls back to its default options.
        /// </summary>
        private readonly MessagePackSerializerOptions _messagePackSerializerOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefitMessagePackContentSerializer"/> class.
        /// </summary>
        /// <param name="messagePackSerializerOptions">The MessagePack serializer options.</param>
        public RefitMessagePackContentSerializer(MessagePackSerializerOptions messagePackSerializerOptions = null)
        {
            _messagePackSerializerOptions = messagePackSerializerOptions;
        }

        /// <summary>
        /// Deserializes the given bytes.
        /// </summary>
        public T Deserialize<T>(ReadOnlySequence<byte> bytes, CancellationToken ct = default)
        {
            // Reads straight from the byte sequence and, unlike FromHttpContentAsync, passes the
            // cancellation token on.
            return MessagePackSerializer.Deserialize<T>(ref bytes, _messagePackSerializerOptions, ct);
        }

        /// <inheritdoc />
        public async Task<T> FromHttpContentAsync<T>(HttpContent content, CancellationToken cancellationToken = default)
        {
            var stream = await content.ReadAsStreamAsync();
            return await MessagePackSerializer.DeserializeAsync<T>(stream, _messagePackSerializerOptions);
        }

        /// <inheritdoc />
        public string GetFieldNameForProperty(PropertyInfo propertyInfo)
        {
            return null;
        }

        /// <inheritdoc />
        public HttpContent ToHttpContent<T>(T item)
        {
            // When T is a base type or interface and the runtime object is more derived, the
            // method invokes itself through reflection with the runtime type, so MessagePack
            // formats the actual object rather than only the members of T. For example, T object
            // with a string item reruns with T string.
            if (typeof(T) != item.GetType())
            {
                return GetType().GetMethod("ToHttpContent").MakeGenericMethod(item.GetType()).Invoke(this, new object[] { item }) as HttpContent;
            }

            // The whole item is serialized to a byte array in memory before being wrapped as
            // stream content.
            return new StreamContent(new MemoryStream(MessagePackSerializer.Serialize(item, _messagePackSerializerOptions)));
        }
    }
}
