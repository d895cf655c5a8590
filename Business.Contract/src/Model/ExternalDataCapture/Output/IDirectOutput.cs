using System.Collections.Generic;

namespace Business.Contract.Model.ExternalDataCapture.Output
{
    /// <summary>
    /// Output sending the whole extracted data to the listed field version references.
    /// </summary>
    public interface IDirectOutput : IOutput<string>
    {
    }
}
