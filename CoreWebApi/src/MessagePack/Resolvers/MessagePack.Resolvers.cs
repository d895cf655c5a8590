/*
 * Hands out formatters by type through one shared resolver, caching each type's lookup once in a
 * generic static class.
 */
namespace MessagePack.Resolvers
{
    using MessagePack;

    public class GeneratedResolver : global::MessagePack.IFormatterResolver
    {
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedResolver();

        /// <summary>
        /// A private constructor makes Instance the only way to use this resolver.
        /// </summary>
        GeneratedResolver()
        {

        }

        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        static class FormatterCache<T>
        {
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // This runs once per T. A null result leaves Formatter null, so GetFormatter
                // returns null for types the helper does not cover.
                var f = GeneratedResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }
}
