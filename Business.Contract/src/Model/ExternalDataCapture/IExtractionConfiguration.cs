using System;

namespace Business.Contract.Model.ExternalDataCapture
{
    /// <summary>
    /// How data is extracted from a captured source, whatever the kind of source.
    /// </summary>
    public interface IExtractionConfiguration
    {
    }

    /// <summary>
    /// Typed form of an extraction: what is extracted, with which settings, into which output.
    /// </summary>
    public interface IExtractionConfiguration<TExtractionType, TAttributes, TOutput> : IExtractionConfiguration where TExtractionType : Enum
    {
        TExtractionType ExtractionType { get; }
        TAttributes Attributes { get; }
        TOutput Output { get; }
    }
}
