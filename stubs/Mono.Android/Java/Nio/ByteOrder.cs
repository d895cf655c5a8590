// Stands in for Java.Nio.ByteOrder: the two byte orders, each one instance.
namespace Java.Nio
{
    public sealed partial class ByteOrder : Java.Lang.Object
    {
        public static ByteOrder BigEndian { get; } = new ByteOrder();

        public static ByteOrder LittleEndian { get; } = new ByteOrder();
    }
}
