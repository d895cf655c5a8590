/*
 * Declares internal IsReadOnlyAttribute and NullableAttribute types in the
 * System.Runtime.CompilerServices namespace. NullableAttribute can appear at most once per target
 * and is not inherited.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : System.Attribute { }

    [AttributeUsage(
        AttributeTargets.Class            |
        AttributeTargets.Field            |
        AttributeTargets.Property         |
        AttributeTargets.Event            |
        AttributeTargets.Parameter        |
        AttributeTargets.ReturnValue      |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited     = false
    )]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds either the single flag or the whole array passed to a constructor.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single flag in a one-element array, so this path always yields a non-null
        /// NullableFlags of length one.
        /// </summary>
        public NullableAttribute(byte flag)     => NullableFlags = new byte[] { flag };
        public NullableAttribute(byte[] flags)   => NullableFlags = flags;
    }
}
