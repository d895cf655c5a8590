using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture.Output
{
    /// <summary>
    /// Output mapping each index of the extracted data to a field version reference.
    /// </summary>
    public interface IIndexBasedOutput : IOutput<KeyValuePair<int, string>>
    {
    }
}
