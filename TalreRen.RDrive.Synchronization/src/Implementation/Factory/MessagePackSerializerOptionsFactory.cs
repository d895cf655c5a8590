/*
 * Builds MessagePack options that resolve types through GeneratedResolver and then
 * BuiltinResolver, with Lz4BlockArray compression.
 */
using MessagePack;
using MessagePack.Resolvers;

namespace TalreRen.RDrive.Synchronization.Implementation.Factory
{
    public static class MessagePackSerializerOptionsFactory
    {
        public static MessagePackSerializerOptions Create()
        {
            // The first resolver that can format a type wins, so generated formatters take
            // precedence over built-in ones.
            var mpResolver = CompositeResolver.Create(GeneratedResolver.Instance, BuiltinResolver.Instance);
            return MessagePackSerializerOptions.Standard.WithResolver(mpResolver).WithCompression(MessagePackCompression.Lz4BlockArray);
        }
    }
}
