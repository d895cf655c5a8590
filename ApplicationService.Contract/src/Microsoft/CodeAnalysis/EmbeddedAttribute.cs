namespace Microsoft.CodeAnalysis
{
    /// <summary> Used by the compiler to mark embedded types. </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        /// <summary>
        /// Needed by the compiler to mark its embedded attribute types.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
