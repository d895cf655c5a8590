using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture.Output
{
    /// <summary>
    /// Where extracted data goes, whatever the kind of mapping.
    /// </summary>
    public interface IOutput
    {
    }

    /// <summary>
    /// Maps extracted values to fields by version reference.
    /// </summary>
    public interface IOutput<T> : IOutput
    {
        IEnumerable<T> FieldVersionReferenceMapping { get; }
    }
}
