using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This class is used on already embedded code in order to
    /// avoid the duplicated embedded code, but still having a
    /// pertinent code coverage
    /// Duplicated type is skipped cause not a property exclude
    /// for IL code coverage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
