using System;

namespace CoreWebApi.Sync
{
    /// <summary>
    ///     A custom attribute, for passing type info into property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class TypeHintAttribute : Attribute
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TypeHintAttribute" /> class.
        /// </summary>
        /// <param name="targetType">Type of the target.</param>
        public TypeHintAttribute(Type targetType)
        {
            // The target type is fixed at construction and exposed only through a getter.
            this.TargetType = targetType;
        }

        /// <summary>
        /// AttributeUsage allows at most one hint on each property.
        /// </summary>
        public Type TargetType { get; }
    }
}
