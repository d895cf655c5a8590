using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture.Output
{
    /// <summary>
    /// Output mapping each key of the extracted data to a field version reference.
    /// </summary>
    public interface IKeyBasedOutput : IOutput<KeyValuePair<string, string>>
    {
    }
}
