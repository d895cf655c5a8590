// Stands in for Java.Lang.Class where code names a class by its .NET type.
using System;

namespace Java.Lang
{
    public sealed partial class Class
    {
        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public static Class FromType(Type type) => new Class(type);
    }
}
