// Stands in for the Java members 012's NFC scanner uses besides Android.Nfc: a class's Java name, the byte
// orders, an intent filter's data types and categories, and the permission check of the calling app (every
// permission is granted here).
using System.Collections.Generic;

namespace Java.Nio
{
    public sealed partial class ByteOrder : Java.Lang.Object
    {
        private ByteOrder()
        {
        }

        public static ByteOrder BigEndian { get; } = new ByteOrder();

        public static ByteOrder LittleEndian { get; } = new ByteOrder();
    }
}

namespace Java.Lang
{
    public sealed partial class Class
    {
        /// <summary>
        /// The Java name of the class: its .NET type's name, in the package its namespace gives.
        /// </summary>
        public string Name => Type.FullName.ToLowerInvariant().Replace('+', '$');
    }
}

namespace Android.Content
{
    public partial class IntentFilter
    {
        public IList<string> DataTypes { get; } = new List<string>();

        public IList<string> Categories { get; } = new List<string>();

        public void AddDataType(string type) => DataTypes.Add(type);

        public void AddCategory(string category) => Categories.Add(category);
    }

    public partial class Context
    {
        public virtual Android.Content.PM.Permission CheckCallingOrSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
    }
}

