// Stands in for Java.Lang.ICharSequence and Java.Lang.String: text that enumerates its characters.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public partial interface ICharSequence : IEnumerable<char>
    {
        char CharAt(int index);

        int Length();

        string ToString();
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        /// <summary>
        /// An out-of-range index throws .NET's IndexOutOfRangeException here, not Java's
        /// StringIndexOutOfBoundsException as on Android.
        /// </summary>
        public char CharAt(int index) => _value[index];

        public int Length() => _value.Length;

        public IEnumerator<char> GetEnumerator() => _value.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => _value;
    }

    public static partial class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
