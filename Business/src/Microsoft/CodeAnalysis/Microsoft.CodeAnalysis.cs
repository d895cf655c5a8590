using System;

namespace Microsoft.CodeAnalysis {
    // Was getting error for this Embedded attribute
    // Based on this answer from StackOverflow: https://stackoverflow.com/a/62654934
    internal sealed class EmbeddedAttribute : System.Attribute { }
}
