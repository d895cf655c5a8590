using System;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// This class is used on already embedded code in order to
    /// avoid the duplicated embedded code, but still having a
    /// pertinent code coverage
    /// Duplicated type is skipped cause not a property exclude
    /// for IL code coverage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Module | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
