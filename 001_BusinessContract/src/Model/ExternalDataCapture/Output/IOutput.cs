using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture.Output
{
    /// <summary>
    /// Maps extracted values to fields by version reference.
    /// </summary>
    public interface IOutput<T> : IOutput
    {
        IEnumerable<T> FieldVersionReferenceMapping { get; }
    }
}
